// Stand-in for b2xtranslator's StructuredStorage.Writer directory entries (outside code): the base the library's stream and invalid entries derive from, and the root entry (with its mini stream) of the library's CompoundFileWriter.
using System.IO;
using BelnoNo.b2xtranslator.StructuredStorage.Common;

namespace BelnoNo.b2xtranslator.StructuredStorage.Writer
{
	/// <summary>
	/// A directory entry being written, with the writer whose parts it reaches through GetContext().
	/// </summary>
	internal abstract class BaseDirectoryEntry
	{
		private string name;
		private CompoundFileWriter context;
		private DirectoryEntryColor color;

		protected BaseDirectoryEntry(string name, CompoundFileWriter context)
		{
			this.name = name;
			this.context = context;
		}

		internal DirectoryEntryType Type { get; set; }
		internal uint StartSector { get; set; }
		internal ulong SizeOfStream { get; set; }

		internal void SetColor(DirectoryEntryColor value)
		{
			color = value;
		}

		internal CompoundFileWriter GetContext()
		{
			return context;
		}

		/// <summary>
		/// Writes the stream the entry refers to; an entry without one writes nothing.
		/// </summary>
		internal virtual void WriteContents()
		{
		}
	}

	/// <summary>
	/// The root entry, which holds the mini stream that short streams are written into.
	/// </summary>
	internal sealed class RootDirectoryEntry : BaseDirectoryEntry
	{
		private BinaryStreamWriter miniStream = new BinaryStreamWriter(new MemoryStream());

		internal RootDirectoryEntry(CompoundFileWriter context)
			: base("Root Entry", context)
		{
		}

		internal BinaryStreamWriter fsk()
		{
			return miniStream;
		}
	}
}
