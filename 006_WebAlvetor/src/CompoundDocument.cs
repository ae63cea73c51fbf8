/*
 * Parses a compound file header through the SectorReader, after registering itself as the reader's
 * context, and rejects input whose first 8 bytes don't match the signature.
 */
using BelnoNo.b2xtranslator.StructuredStorage.Common;

internal sealed class CompoundDocument : CompoundFileHeader
{
	internal CompoundDocument(SectorReader stream)
	{
		owner = stream;
		owner.SetContext(this);
		ReadHeader();
	}

	private void ReadHeader()
	{
		SectorReader reader = (SectorReader)owner;
		byte[] array = new byte[2];
		reader.ReadAt(array, 28L);
		if (array[0] == 254 && array[1] == 255)
		{
			reader.SetBuffering(true);
		}
		else
		{
			reader.SetBuffering(false);
		}
		if (reader.ReadUInt64At(0L) != 16220472316735377360uL)
		{
			throw new MagicNumberException();
		}

		// Calls without an offset read on from the previous position, so their order decides which
		// field each value lands in.
		SetSectorShift(reader.ReadUInt16At(30L));
		SetMiniSectorShift(reader.ReadUInt16());
		SetReservedField(reader.ReadUInt32At(40L));
		SetFatSectorCount(reader.ReadUInt32());
		SetFirstDirectorySector(reader.ReadUInt32());
		SetMiniStreamCutoff(reader.ReadUInt32At(56L));
		SetFirstMiniFatSector(reader.ReadUInt32());
		SetMiniFatSectorCount(reader.ReadUInt32());
		SetFirstDifatSector(reader.ReadUInt32());
		SetDifatSectorCount(reader.ReadUInt32());
	}
}
