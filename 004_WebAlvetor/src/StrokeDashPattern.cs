/*
 * Holds a dash pattern made of dash lengths, an optional cap, gap lengths and an offset. The
 * setters are private, so only the constructor sets values, and the getters return the same array
 * references that were passed in.
 */
using WebAlvetor.WordGlue4.Rendering;

internal sealed class StrokeDashPattern {
    private double[] dashes;
    /// <summary>
    /// Null when no cap is given.
    /// </summary>
    private DashCap? cap;
    private double[] gaps;
    private double offset;

    private StrokeDashPattern() { }
    public StrokeDashPattern(double[] dashes, DashCap? cap, double[] gaps, double offset) {
        this.SetDashes(dashes);
        this.SetCap(cap);
        this.SetGaps(gaps);
        this.SetOffset(offset);
    }

    public double[] GetDashes() {
        return this.dashes;
    }
    private void SetDashes(double[] value) {
        this.dashes = value;
    }
    public DashCap? GetCap() {
        return this.cap;
    }
    private void SetCap(DashCap? value) {
        this.cap = value;
    }
    public double[] GetGaps() {
        return this.gaps;
    }
    private void SetGaps(double[] value) {
        this.gaps = value;
    }
    public double GetOffset() {
        return this.offset;
    }
    private void SetOffset(double value) {
        this.offset = value;
    }
} // class StrokeDashPattern
