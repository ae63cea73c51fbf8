/*
 * Holds a line's dash settings without allowing changes: the public constructor stores six values
 * through private setters, and afterwards only getters are exposed.
 */
using WebAlvetor.WordGlue4.Rendering;

internal sealed class DashStyleInfo
{
    private double[] dashArray;

    private DashCap? dashCap;

    private double[] gapArray;

    private double dashOffset;

    private bool isRelative;

    private bool isClosed;

    private DashStyleInfo()
    {
    }

    /// <summary>
    /// Parameters map by position, not by name: miterLimit becomes the dash offset, compoundArray
    /// the gap array, centerLine the relative flag and preferRelativeResize the closed flag.
    /// </summary>
    public DashStyleInfo(double[] dashPattern, DashCap? dashCap, double[] compoundArray, double miterLimit, bool centerLine, bool preferRelativeResize)
    {
        SetDashArray(dashPattern);
        SetDashCap(dashCap);
        SetGapArray(compoundArray);
        SetDashOffset(miterLimit);
        SetIsRelative(centerLine);
        SetIsClosed(preferRelativeResize);
    }

    public double[] GetDashArray()
    {
        return dashArray;
    }

    /// <summary>
    /// Stores the caller's array reference, so later changes to that array show through
    /// GetDashArray; the same holds for the gap array.
    /// </summary>
    private void SetDashArray(double[] A_0)
    {
        dashArray = A_0;
    }

    public DashCap? GetDashCap()
    {
        return dashCap;
    }

    private void SetDashCap(DashCap? A_0)
    {
        dashCap = A_0;
    }

    public double[] GetGapArray()
    {
        return gapArray;
    }

    private void SetGapArray(double[] A_0)
    {
        gapArray = A_0;
    }

    public double GetDashOffset()
    {
        return dashOffset;
    }

    private void SetDashOffset(double A_0)
    {
        dashOffset = A_0;
    }

    public bool GetIsRelative()
    {
        return isRelative;
    }

    private void SetIsRelative(bool A_0)
    {
        isRelative = A_0;
    }

    public bool GetIsClosed()
    {
        return isClosed;
    }

    private void SetIsClosed(bool A_0)
    {
        isClosed = A_0;
    }
}
