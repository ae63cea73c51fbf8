namespace WebAlvetor.WordGlue4.Layout
{
    /// <summary>
    /// A frame whose field result has to be laid out again later: its ID, its parent and the
    /// pending position it was met at. Two entries for the same frame, parent and position are
    /// equal, so a set keeps one of them.
    /// </summary>
    internal struct PendingLayout
    {
        public readonly long Id;

        public readonly Frame Parent;

        public readonly int? Position;

        public PendingLayout(long id, Frame parent, int? position)
        {
            Id = id;
            Parent = parent;
            Position = position;
        }
    }
}
