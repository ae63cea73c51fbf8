/*
 * Exposes a CascadingStyleStore as a map from PropertyKey names to values. The constructor copies
 * every set property into Items, and the overridden hooks parse each name back into a PropertyKey
 * and write the change through to the store.
 */
using System;
using System.Linq;
using WebAlvetor.WordGlue4.Layout;

internal sealed class CascadingStyleBinding : MapBase<String, String> {
    private readonly CascadingStyleStore store;

    public CascadingStyleBinding(CascadingStyleStore store) {
        this.store = store;
        // None and Max are skipped, and a property whose stored value is null gets no entry.
        foreach (PropertyKey key in Enum.GetValues(typeof(PropertyKey)).Cast<PropertyKey>()) {
            switch (key) {
                case PropertyKey.None:
                    break;
                case PropertyKey.Max:
                    break;
                default:
                    string value = store.GetValue(key);
                    if (value != null) {
                        string name = Enum.GetName(typeof(PropertyKey), key);
                        this.Items[name] = value;
                    }
                    break;
            }
        }
    }
    protected override void SetStyle(string name, string value) {
        // Parsing ignores case, and a name that matches no PropertyKey member makes Enum.Parse
        // throw ArgumentException.
        PropertyKey key = (PropertyKey) Enum.Parse(typeof(PropertyKey), name, true);
        this.store.SetValue(key, value);
    }
    protected override void RemoveStyle(string name) {
        PropertyKey key = (PropertyKey) Enum.Parse(typeof(PropertyKey), name, true);
        this.store.RemoveValue(key);
    }
    protected override void AddStyle(string name, string value) {
        PropertyKey key = (PropertyKey) Enum.Parse(typeof(PropertyKey), name, true);
        this.store.SetValue(key, value);
    }
    protected override void ClearStyles() {
        // Removes from the store every name that Items currently holds.
        foreach (string name in this.Items.Keys) {
            this.RemoveStyle(name);
        }
    }
}
