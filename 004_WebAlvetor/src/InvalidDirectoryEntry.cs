/*
 * Defines a storage directory entry with an empty name, colored red and typed STGTY_INVALID, built
 * on the given CompoundFileWriter.
 */
using BelnoNo.b2xtranslator.StructuredStorage.Common;
using BelnoNo.b2xtranslator.StructuredStorage.Writer;

internal sealed class InvalidDirectoryEntry : BaseDirectoryEntry {
    internal InvalidDirectoryEntry(CompoundFileWriter node)
        : base(string.Empty, node) {
        this.SetColor(DirectoryEntryColor.DE_RED);
        this.Type = DirectoryEntryType.STGTY_INVALID;
    }
} // class
