/*
 * Base drawing node that holds a bounds rectangle, an owning ChartDataReader and an ElementFlags
 * mode, each behind a get/set pair. Its hooks are virtual and do nothing here: Layout and Draw are
 * empty, both measure methods return 0, and ResolveMode returns the stored mode. Subclasses
 * override only what they need.
 */
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Rendering;
using WebAlvetor.WordGlue4.Layout;
using BelnoNo.b2xtranslator.OpenXmlLib;
using BelnoNo.b2xtranslator.OpenXmlLib.WordprocessingML;

internal partial class DrawingNode
{
    private Rect bounds;
    private ChartDataReader owner;
    /// <summary>
    /// The constructor never sets this, so it keeps the enum's default value until SetMode is
    /// called.
    /// </summary>
    private ElementFlags mode;

    public DrawingNode(Rect hitArea, ChartDataReader context)
    {
        this.SetBounds(hitArea);
        this.SetOwner(context);
    }

    internal Rect GetBounds()
    {
        return this.bounds;
    }

    internal void SetBounds(Rect value)
    {
        this.bounds = value;
    }

    internal ChartDataReader GetOwner()
    {
        return this.owner;
    }

    internal void SetOwner(ChartDataReader value)
    {
        this.owner = value;
    }

    internal ElementFlags GetMode()
    {
        return this.mode;
    }

    internal void SetMode(ElementFlags value)
    {
        this.mode = value;
    }

    public virtual void Layout(Rect offset)
    {
    }

    public virtual void Draw(IRenderingContext g)
    {
    }

    public virtual double MeasureWidth(double percentBase)
    {
        return 0;
    }

    public virtual double MeasureHeight(double percentBase)
    {
        return 0;
    }

    public virtual ElementFlags ResolveMode()
    {
        return this.GetMode();
    }
}
