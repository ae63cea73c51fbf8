namespace WebAlvetor.WordGlue4.Layout
{
    /// <summary>
    /// The list control a content control section holds, if any.
    /// </summary>
    internal enum SectionKind
    {
        None,
        ComboBox,
        DropDownList
    }
}
