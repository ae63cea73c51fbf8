using System;
using System.Collections.Generic;
using System.IO;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;
using BelnoNo.b2xtranslator.StructuredStorage.Common;
using BelnoNo.b2xtranslator.ZipUtils;
using WebAlvetor.WordGlue4.Rendering;

internal sealed class SolidFill : PlaceholderShape
{
    public Color FillColor;

    public SolidFill()
    {
    }
}

[OfficeShapeType(82)]
internal sealed class Preset82ShapeType : ShapeType
{
    public Preset82ShapeType()
    {
        ShapeConcentricFill = false;
        Joins = JoinStyle.miter;
        Path = @"m @0,0 qx 0,@0 l 0,@1 qy @0,21600 nfem path";

        // Formula order matters, because inserting or removing one renumbers every later @
        // reference.
        Formulas = new List<string>();
        Formulas.Add(@"val #0");
        Formulas.Add(@"sum 21600 0 #0");
        Formulas.Add(@"sum 21600 0 @0");
        Formulas.Add(@"prod @3 1 2");
        Formulas.Add(@"prod #0 9598 32768");
        Formulas.Add(@"sum 21600 0 @5");
        Formulas.Add(@"sumangle #0 0 180");
        Formulas.Add(@"sumangle #0 0 90");
        Formulas.Add(@"sum #0 0 @7");
        Formulas.Add(@"ellipse @8 @0 @7");
        AdjustmentValues = "0@8,@2@9";
        ConnectorLocations = "@2,0;0,@3;@2,21600;@1,@3;21600,21600";
        ConnectorAngles = "270,180,90,90,90";
        TextboxRectangle = "0,@9,21600,@10";

        Handles = new List<ShapeType.Handle>();
        var handle1 = new ShapeType.Handle();
        handle1.position = "topLeft,#0";
        handle1.yrange = "0,10800";
        Handles.Add(handle1);
        var handle2 = new ShapeType.Handle();
        handle2.position = "#1,bottomRight";
        handle2.xrange = "10800,21600";
        Handles.Add(handle2);
        var handle3 = new ShapeType.Handle();
        handle3.position = "#1,center";
        handle3.xrange = "10800,21600";
        handle3.yrange = "0,10800";
        Handles.Add(handle3);
    }
}

/// <summary>
/// Write-only stream over a native ZIP handle. One entry is open at a time, and written data goes
/// to it.
/// </summary>
internal sealed class NativeZipWriter : ZipWriter
{
    private nint _zip;
    private bool _needsCommit;

    internal NativeZipWriter(string path)
    {
        Filename = path;
        var utfPath = PathUtils.NormalizePath(path);
        _zip = PathUtils.ZipOpen(utfPath, 0);
        // When opening fails, a test file is created and deleted to tell a blocked location from a
        // file in use. Either way a ZipCreationException leaves the constructor, since the one
        // thrown inside try is caught and rethrown with its message.
        if (_zip == IntPtr.Zero)
        {
            // Find out if the file system don't allow file creation
            try
            {
                using (var fs = File.Create(path))
                {
                    fs.WriteByte(0);
                }
                File.Delete(path);
                // Throw if the file can be created, so it must be in use
                throw new ZipCreationException();
            }
            catch (Exception e)
            {
                throw new ZipCreationException(e.Message);
            }
        }
        _needsCommit = false;
    }

    public override void AddEntry(string name)
    {
        string utfFilename = PathUtils.NormalizePath(name);
        PathUtils.zip_fileinfo newFile = default;
        newFile.tmz_date = DateTime.Now;
        // The previous entry has to be closed before a new one is opened.
        if (_needsCommit)
        {
            PathUtils.ZipCloseFileInZip(_zip);
            _needsCommit = false;
        }
        var err = PathUtils.ZipOpenNewFileInZip(_zip, utfFilename, out newFile, null, 0, null, 0, string.Empty, 8, -1);
        if (err < 0)
            throw new ZipException(@"Unable to create zip file entry '" + name + @"' code " + err.ToString());
        // Set only after the entry was created, so a failed AddEntry leaves nothing to close.
        _needsCommit = true;
    }

    #region Should not support Stream methods

    public override int Read(byte[] buffer, int offset, int count)
    {
        throw new ZipException(@"Unsupported assets release");
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        int err;
        // The native write reads from index 0, so data at a nonzero offset is copied into its own
        // buffer first.
        if (offset != 0)
        {
            var dataBuf = new byte[count];
            Array.Copy(buffer, offset, dataBuf, 0, count);
            err = PathUtils.ZipWriteInFileInZip(_zip, dataBuf, (uint)count);
        }
        else
        {
            err = PathUtils.ZipWriteInFileInZip(_zip, buffer, (uint)count);
        }

        if (err < 0)
            throw new ZipException(@"Unable to write zip file entry: logo#fffff02597a0  " + err.ToString());
    }

    /// <summary>
    /// Seek and Length report 0 without moving anything, so callers must not rely on position.
    /// </summary>
    public override long Seek(long location, SeekOrigin origin)
    {
        return 0;
    }

    public override void SetLength(long value)
    {
        // Do nothing
    }

    public override void Flush()
    {
        // Do nothing
    }

    public override long Position
    {
        get
        {
            throw new ZipException(@"Unsupported assets release");
        }
        set
        {
            throw new ZipException(@"Unsupported assets release");
        }
    }

    public override long Length { get { return 0; } }
    public override bool CanRead { get { return false; } }
    public override bool CanWrite { get { return true; } }
    public override bool CanSeek { get { return false; } }

    #endregion Should not support Stream methods
}

[OfficeShapeType(21)]
internal sealed class Preset21ShapeType : ShapeType
{
    public Preset21ShapeType()
    {
        ShapeConcentricFill = true;
        Joins = JoinStyle.miter;
        Path = @"m @0,0 l @0,@1 0,@2 @0,21600 @0,@7 21600,@8 @0,@3 @0,21600 21600,@2 @4,@3 @4,@7 nsxe";

        // For #1 = 7200, @2 = 4800, @3 = 9600 and @4 = 14400.
        Formulas = new List<string>();
        Formulas.Add(@"val #0");
        Formulas.Add(@"sum 21600 0 #0");
        Formulas.Add(@"prod #1 2 3");
        Formulas.Add(@"prod #1 4 3");
        Formulas.Add(@"sum 21600 0 #1");
        Formulas.Add(@"val #1");
        Formulas.Add(@"sum 21600 0 @5");
        Formulas.Add(@"sum 21600 0 @6");
        Formulas.Add(@"sum 21600 0 #1");
        Formulas.Add(@"prod #1 1 2");
        AdjustmentValues = "@9,7200";
        ConnectorLocations = "10800,0;0,10800;10800,21600;21600,10800";
        TextboxRectangle = "@0,@2,@4,@3";

        Handles = new List<ShapeType.Handle>();
        var handle1 = new ShapeType.Handle();
        handle1.position = "topLeft,#1";
        handle1.switchHandle = "@9";
        handle1.xrange = "0,10800";
        Handles.Add(handle1);
        Limo = "10800,7200";
    }
}

#if WG_DUPLICATE // CompoundFileHeaderReader: a copy of another part's class; the built copy stands elsewhere
/// <summary>
/// Reads the compound-file header fields in layout order.
/// </summary>
internal sealed class CompoundFileHeaderReader : StorageHeader
{
    internal CompoundFileHeaderReader(StorageStream stream)
    {
        Source = stream;
        Source.cor(this);
        ReadHeader();
    }

    private void ReadHeader()
    {
        var stream = (StorageStream)Source;
        var byteOrder = new byte[2];
        // The byte-order field at offset 28 is read and applied first, before the signature check.
        stream.ckz(byteOrder, 28L);
        if (byteOrder[0] == 254 && byteOrder[1] == 255)
        {
            stream.coq(true);
        }
        else
        {
            stream.coq(false);
        }
        // A different signature at offset 0 rejects the stream.
        if (stream.clc(0L) != 16220472316735377360ul)
        {
            throw new MagicNumberException();
        }
        // Reads without an offset continue from the previous one, so the setter order must match
        // the header layout. Offset 30 starts the shift fields, 40 the counts, and the read at 56
        // skips 52.
        SetSectorShift(stream.cla(30L));
        SetMiniSectorShift(stream.cla());
        SetNumberOfDirectorySectors(stream.clb(40L));
        SetNumberOfFatSectors(stream.clb());
        SetFirstDirectorySectorLocation(stream.clb());
        SetMiniStreamCutoffSize(stream.clb(56L));
        SetFirstMiniFatSectorLocation(stream.clb());
        SetNumberOfMiniFatSectors(stream.clb());
        SetFirstDifatSectorLocation(stream.clb());
        SetNumberOfDifatSectors(stream.clb());
    }
}
#endif

[OfficeShapeType(80)]
internal sealed class Preset80ShapeType : ShapeType
{
    public Preset80ShapeType()
    {
        ShapeConcentricFill = false;
        Joins = JoinStyle.miter;
        Path = @"m,l@0,0@0@2qy@1@3l@1@4@5@4@5@6@1@6@1@7qy@0@8l@0@10,0xem@11,nfl@9@12qx@13@11l@14@11qy21600@10l@14@13qx@15@9l@15@16@13,21600qy@14@17l@11@17qx@11@18l@9@18qy@12@17l,21600e";

        Formulas = new List<string>();
        Formulas.Add(@"val #0");
        Formulas.Add(@"sum 21600 0 #0");
        Formulas.Add(@"sum 21600 0 @0");
        Formulas.Add(@"prod @3 1 2");
        Formulas.Add(@"prod #0 9598 32768");
        Formulas.Add(@"sum 21600 0 @5");
        Formulas.Add(@"prod @4 1 2");
        AdjustmentValues = "9272,0,7402";
        ConnectorLocations = "@3,0;0,@1;@3,@15;@14,21600;@13,@18";
        ConnectorAngles = "270,180,90,90,90";
        TextboxRectangle = "0,@3,@13,21600";

        Handles = new List<ShapeType.Handle>();
        var handle1 = new ShapeType.Handle();
        handle1.position = "topLeft,#0";
        handle1.yrange = "@2,@16";
        Handles.Add(handle1);
        var handle2 = new ShapeType.Handle();
        handle2.position = "@17,#0";
        handle2.xrange = "10800,21600";
        Handles.Add(handle2);
        var handle3 = new ShapeType.Handle();
        handle3.position = "#1,center";
        handle3.xrange = "10800,21600";
        handle3.yrange = StringTable.cin(301854513);
        Handles.Add(handle3);
    }
}

#if WG_DUPLICATE // Preset83ShapeType: a copy of another part's class; the built copy stands elsewhere
[OfficeShapeType(83)]
internal sealed class Preset83ShapeType : ShapeType
{
    public Preset83ShapeType()
    {
        ShapeConcentricFill = false;
        Joins = JoinStyle.miter;
        Path = StringTable.cin(301835152);

        Formulas = new List<string>();
        Formulas.Add(@"val #0");
        Formulas.Add(@"sum 21600 0 #0");
        Formulas.Add(@"sum 21600 0 @0");
        Formulas.Add(@"prod @3 1 2");
        Formulas.Add(@"prod #0 9598 32768");
        Formulas.Add(@"sum 21600 0 @5");
        Formulas.Add(@"sumangle #0 0 180");
        Formulas.Add(@"sumangle #0 0 90");
        Formulas.Add(@"sum #0 0 @7");
        Formulas.Add(@"ellipse @8 @0 @7");
        AdjustmentValues = StringTable.cin(301834482);
        ConnectorLocations = StringTable.cin(301852155);
        TextboxRectangle = StringTable.cin(301834452);

        Handles = new List<ShapeType.Handle>();
        var handle1 = new ShapeType.Handle();
        handle1.position = "topLeft,#0";
        handle1.yrange = StringTable.cin(301839360);
        Handles.Add(handle1);
        var handle2 = new ShapeType.Handle();
        handle2.position = "#1,bottomRight";
        handle2.xrange = StringTable.cin(301834438);
        Handles.Add(handle2);
        var handle3 = new ShapeType.Handle();
        handle3.position = "#1,center";
        handle3.xrange = "10800,21600";
        handle3.yrange = "0,10800";
        Handles.Add(handle3);
    }
}
#endif
