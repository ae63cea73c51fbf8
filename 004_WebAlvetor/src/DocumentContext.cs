/*
 * Holds one document's BlockStore cache, its file path and a reference count that starts at one.
 */
using WebAlvetor.WordGlue4.Utilities;

internal sealed class DocumentContext
{
    public readonly BlockStore Cache = new BlockStore();
    public string FilePath;
    public int RefCount = 1;
}
