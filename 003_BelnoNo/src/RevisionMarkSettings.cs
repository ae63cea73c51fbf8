using WebAlvetor.WordGlue4.Rendering;

/// <summary>
/// Process-wide colours, styles and line width used to draw revision marks; defaults are blue
/// inserts, red struck-out deletes and gray moves.
/// </summary>
internal sealed class RevisionMarkSettings {
    private static RevisionMarkSettings instance = new RevisionMarkSettings();
    /// <summary>
    /// Left at the default FontStyle value, unlike the delete style, which starts as Strikeout.
    /// </summary>
    private FontStyle insertStyle;
    private System.Drawing.Color insertColor = System.Drawing.Color.Blue;
    private System.Drawing.Color deleteColor = System.Drawing.Color.Red;
    private FontStyle deleteStyle = FontStyle.Strikeout;
    private System.Drawing.Color moveColor = System.Drawing.Color.Gray;
    private double lineWidth = 1D;

    public static RevisionMarkSettings GetInstance() { return instance; }
    private static void SetInstance(RevisionMarkSettings value) { instance = value; }

    public System.Drawing.Color GetInsertColor() { return insertColor; }
    public void SetInsertColor(System.Drawing.Color a) { insertColor = a; }
    public System.Drawing.Color GetDeleteColor() { return deleteColor; }
    public void SetDeleteColor(System.Drawing.Color a) { deleteColor = a; }
    public FontStyle GetInsertStyle() { return insertStyle; }
    public void SetInsertStyle(FontStyle a) { insertStyle = a; }
    public FontStyle GetDeleteStyle() { return deleteStyle; }
    public void SetDeleteStyle(FontStyle a) { deleteStyle = a; }
    public System.Drawing.Color GetMoveColor() { return moveColor; }
    public void SetMoveColor(System.Drawing.Color a) { moveColor = a; }
    public double GetLineWidth() { return lineWidth; }
    public void SetLineWidth(double a) { lineWidth = a; }

    /// <summary>
    /// Returns half the rectangle's left coordinate; for a Left of 10 this gives 5.
    /// </summary>
    public double GetHalfLeft(WebAlvetor.WordGlue4.Rect a) {
        return a.Left / 2;
    }

    /// <summary>
    /// Any scene class other than Opaque is drawn with the delete colour; only Opaque gets the
    /// insert colour.
    /// </summary>
    public System.Drawing.Color GetColorFor(Scene a) {
        if (a.GetClass() != SceneClass.Opaque) return GetDeleteColor(); else return GetInsertColor();
    }

    public FontStyle GetStyleFor(Scene a) {
        if (a.GetClass() != SceneClass.Opaque) return GetDeleteStyle(); else return GetInsertStyle();
    }
}
