/*
 * Temporarily detaches two style stores from their links. Construction saves and clears one
 * store's gas and BasedOn and the other store's Parent, and Dispose puts all three back. Scopes
 * over the same stores must be disposed in reverse order of creation; otherwise an inner scope
 * disposed last restores the nulls it saved.
 */
using System;
using System.Windows;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;

sealed class StyleScope : IDisposable
{
	private StyleScope()
	{
	}

	public StyleScope(CascadingStyleStore css, CascadingStyleStore parent)
	{
		this.store = css;
		this.secondary = parent;
		this.savedNext = css.gas;
		this.savedBasedOn = css.BasedOn;
		this.savedParent = parent.Parent;
		this.store.gas = null;
		this.store.BasedOn = null;
		this.secondary.Parent = null;
	}

	public CascadingStyleStore GetSecondaryStore()
	{
		return this.secondary;
	}

	public void Dispose()
	{
		this.store.gas = this.savedNext;
		this.store.BasedOn = this.savedBasedOn;
		this.secondary.Parent = this.savedParent;
	}

	private CascadingStyleStore store;

	private CascadingStyleStore secondary;

	private CascadingStyleStore savedNext;

	private CascadingStyleStore savedBasedOn;

	private CascadingStyleStore savedParent;
}
