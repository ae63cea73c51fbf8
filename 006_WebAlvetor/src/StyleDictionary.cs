/*
 * Presents a CascadingStyleStore as a string-to-string dictionary keyed by StyleProperty names.
 * The constructor copies every property that has a value string into the inner map, skipping None
 * and Max. After that, the DictionaryWrapper hooks push each add, set and remove back into the
 * store by parsing the key as a StyleProperty, ignoring case.
 */
using System;
using System.Linq;
using BelnoNo.b2xtranslator.OpenXmlLib.WordprocessingML;
using WebAlvetor.WordGlue4.CSS2;
using WebAlvetor.WordGlue4.Layout; 

internal sealed class StyleDictionary : DictionaryWrapper<string, string>
{
    private readonly CascadingStyleStore all;

    public StyleDictionary(CascadingStyleStore style)
    {
        all = style;
        foreach (StyleProperty p in Enum.GetValues(typeof(StyleProperty)).Cast<StyleProperty>())
        {
            switch (p)
            {
                case StyleProperty.None:
                    break;
                case StyleProperty.Max:
                    break;
                default:
                    string name = style.GetValueString(p);
                    if (name == null)
                        break;
                    string n = Enum.GetName(typeof(StyleProperty), p);
                    // Keys use the enum's declared names, which the hooks below parse back into
                    // StyleProperty values.
                    this.inner[n] = name;
                    break;
            }
        }
    }

    protected override void OnAdding(string property, string value)
    {
        // Enum.Parse throws for a key that names no StyleProperty, so an unknown key never reaches
        // the store.
        StyleProperty p = (StyleProperty)Enum.Parse(typeof(StyleProperty), property, true);
        all.TryParseValue(p, value);
    }

    protected override void OnRemoving(String property)
    {
        StyleProperty p = (StyleProperty)Enum.Parse(typeof(StyleProperty), property, true);
        all.ClearValue(p);
    }

    protected override void OnValueSetting(string property, string value)
    {
        StyleProperty p = (StyleProperty)Enum.Parse(typeof(StyleProperty), property, true);
        all.TryParseValue(p, value);
    }

    protected override void OnClearing()
    {
        // Only the keys currently in the inner map are cleared in the store, so properties that
        // were never in the map keep their values.
        foreach (string s in this.inner.Keys)
            this.OnRemoving(s);
    }
}
