/*
 * Base layout element holding its bounds, the ChartXmlReader that owns it and a container. Its
 * virtual Arrange and Render do nothing and both measurements return 0, so subclasses override
 * what they need. ResolveContainer returns the stored container unless it is overridden.
 */
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;


internal partial class LayoutElement
{
    private Rect bounds;
    private ChartXmlReader owner;
    private LayoutElement.LayoutContainer container;

    /// <summary>
    /// The container is not set here and stays null until SetContainer is called.
    /// </summary>
    public LayoutElement(Rect a, ChartXmlReader b)
    {
        this.SetBounds(a);
        this.SetOwner(b);
    }
    internal Rect GetBounds()
    {
        return this.bounds;
    }
    internal void SetBounds(Rect a)
    {
        this.bounds = a;
    }
    internal ChartXmlReader GetOwner()
    {
        return this.owner;
    }
    internal void SetOwner(ChartXmlReader a)
    {
        this.owner = a;
    }
    internal LayoutElement.LayoutContainer GetContainer()
    {
        return this.container;
    }
    internal void SetContainer(LayoutElement.LayoutContainer a)
    {
        this.container = a;
    }

    public virtual void Arrange(Rect a)
    {
    }

    public virtual void Render(IRenderingContext a)
    {
    }

    public virtual double MeasureWidth(double a)
    {
        return 0.0;
    }

    public virtual double MeasureHeight(double a)
    {
        return 0.0;
    }

    public virtual LayoutElement.LayoutContainer ResolveContainer()
    {
        return this.GetContainer();
    }
}
