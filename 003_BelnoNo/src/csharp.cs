/// <summary>
/// Holds the dash settings for a stroke, set once through the constructor since every setter is
/// private. The getters return the stored arrays themselves, so a caller that changes an array
/// changes these settings.
/// </summary>
internal sealed class StrokeDashSettings {
    private double[] dashArray;
    private System.Nullable<WebAlvetor.WordGlue4.Rendering.DashCap> dashCap;
    private double[] dashPattern;
    private double offset;
    private bool isScaled;
    private bool isClosed;

    private StrokeDashSettings() {
    }

    public StrokeDashSettings(double[] dashArray, System.Nullable<WebAlvetor.WordGlue4.Rendering.DashCap> dashCap, double[] dashPattern, double offset, bool isScaled, bool isClosed) {
        SetDashArray(dashArray);
        SetDashCap(dashCap);
        SetDashPattern(dashPattern);
        SetOffset(offset);
        SetIsScaled(isScaled);
        SetIsClosed(isClosed);
    }

    public double[] GetDashArray() {
        return dashArray;
    }

    private void SetDashArray(double[] value) {
        dashArray = value;
    }

    public System.Nullable<WebAlvetor.WordGlue4.Rendering.DashCap> GetDashCap() {
        return dashCap;
    }

    private void SetDashCap(System.Nullable<WebAlvetor.WordGlue4.Rendering.DashCap> value) {
        dashCap = value;
    }

    public double[] GetDashPattern() {
        return dashPattern;
    }

    private void SetDashPattern(double[] value) {
        dashPattern = value;
    }

    public double GetOffset() {
        return offset;
    }

    private void SetOffset(double value) {
        offset = value;
    }

    public bool GetIsScaled() {
        return isScaled;
    }

    private void SetIsScaled(bool value) {
        isScaled = value;
    }

    public bool GetIsClosed() {
        return isClosed;
    }

    private void SetIsClosed(bool value) {
        isClosed = value;
    }
}

/// <summary>
/// Bundles the session, reflow state, frame and policy passed together to a layout step; the fields
/// are readonly, so they keep the objects given at construction.
/// </summary>
internal sealed class LayoutArgs {
    public readonly LayoutSession Session;

    public readonly ReflowPolicy Policy;

    public readonly WebAlvetor.WordGlue4.Layout.Frame Frame;

    public readonly WebAlvetor.WordGlue4.Layout.ReflowState ReflowState;

    public LayoutArgs(LayoutSession session, WebAlvetor.WordGlue4.Layout.ReflowState reflowState, WebAlvetor.WordGlue4.Layout.Frame frame, ReflowPolicy policy) {
        Session = session;
        Policy = policy;
        ReflowState = reflowState;
        Frame = frame;
    }
}

/// <summary>
/// Carries the XML reader from which the StyleRules delegates read element names, line numbers and
/// attributes, along with a text buffer.
/// </summary>
internal sealed class ParseContext2 {
    public System.Text.StringBuilder TextBuffer;
    public System.Xml.XmlTextReader XmlReader;
}
