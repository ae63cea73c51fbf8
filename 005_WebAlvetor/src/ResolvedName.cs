/*
 * Parses a name at the cursor: first one of 25 fixed strings from the string table, otherwise a
 * run of letters. If neither is found, the cursor is moved back to where it started.
 */
#nullable disable
internal sealed class ResolvedName : TreeNode
{
    private ResolvedName(string name)
        : base(name)
    {
    }

    public static ResolvedName Create(SourceCursor cursor)
    {
        int position = cursor.Position();
        // The fixed strings are tried before the general letter reader.
        string str = TreeNode.MatchAny(cursor, new string[] { StringTable.cin( 301787828), StringTable.cin( 301787819), StringTable.cin( 301787807), StringTable.cin( 301787788), StringTable.cin( 301787775), StringTable.cin( 301787744), StringTable.cin( 301787729), StringTable.cin( 301787707), StringTable.cin( 301787687), StringTable.cin( 301787668), StringTable.cin( 301787654), StringTable.cin( 301788144), StringTable.cin( 301788124), StringTable.cin( 301788112), StringTable.cin( 301788102), StringTable.cin( 301788078), StringTable.cin( 301788062), StringTable.cin( 301788050), StringTable.cin( 301788029), StringTable.cin( 301788008), StringTable.cin( 301787993), StringTable.cin( 301787983), StringTable.cin( 301787964), StringTable.cin( 301787952), StringTable.cin( 301787929) });
        if (str == null)
            str = TreeNode.ReadLetters(cursor);
        if (str == null)
        {
            // Restores the starting position so a failed parse leaves the cursor where it began.
            cursor.SetPosition(position);
            return (ResolvedName) null;
        }
        return new ResolvedName(str);
    }
}
