/*
 * Temporarily cuts a style's inheritedFrom and BasedOn links and a target's Parent, and Dispose
 * restores the values captured in the constructor. Because each scope restores its own snapshot,
 * nested scopes over the same stores must be disposed in reverse order of creation.
 */
#pragma warning disable
using System;
using WebAlvetor.WordGlue4.Layout;
internal sealed class StyleScope : IDisposable
{
	private CascadingStyleStore style;

	private CascadingStyleStore target;

	private CascadingStyleStore savedInheritedFrom;

	private CascadingStyleStore savedBasedOn;

	private CascadingStyleStore savedParent;

	private StyleScope()
	{
	}

	public StyleScope(CascadingStyleStore style, CascadingStyleStore target)
	{
		this.style = style;
		this.target = target;
		savedInheritedFrom = style.inheritedFrom;
		savedBasedOn = style.BasedOn;
		savedParent = target.Parent;
		this.style.inheritedFrom = null;
		this.style.BasedOn = null;
		this.target.Parent = null;
	}

	public CascadingStyleStore GetTarget()
	{
		return target;
	}

	public void Dispose()
	{
		style.inheritedFrom = savedInheritedFrom;
		style.BasedOn = savedBasedOn;
		target.Parent = savedParent;
	}
}
