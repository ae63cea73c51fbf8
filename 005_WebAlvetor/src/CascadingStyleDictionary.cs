/// <summary>
/// Exposes a cascading style store's values as a string dictionary keyed by property name, and
/// writes edits back to the store. The constructor copies every PropertyKey other than None and Max
/// whose value string is non-null, keyed by the enum member's name. Adding or setting a key parses
/// the value into the store, removing a key clears that property, and clearing removes each held
/// key.
/// </summary>
internal sealed class CascadingStyleDictionary : ObservableDictionary<string, string>
{
  private readonly WebAlvetor.WordGlue4.Layout.CascadingStyleStore store;

  public CascadingStyleDictionary(WebAlvetor.WordGlue4.Layout.CascadingStyleStore store)
  {
    this.store = store;
    foreach (PropertyKey property in System.Linq.Enumerable.Cast<PropertyKey>((System.Collections.IEnumerable) System.Enum.GetValues(typeof (PropertyKey))))
    {
      switch (property)
      {
        case PropertyKey.None:
          continue;
        case PropertyKey.Max:
          continue;
        default:
          string value = store.GetValueString(property);
          if (value != null)
          {
            string name = System.Enum.GetName(typeof (PropertyKey), (object) property);
            // Written directly to the backing dictionary, so OnAdding is not called and the store
            // is not written back during setup.
            this.inner[name] = value;
            continue;
          }
          continue;
      }
    }
  }

  protected override void OnAdding(string key, string value)
  {
    // Keys are matched to PropertyKey members ignoring case, so a key that differs only in case
    // from a member name maps to that member; a key that names no member makes Enum.Parse throw an
    // ArgumentException.
    PropertyKey property = (PropertyKey) System.Enum.Parse(typeof (PropertyKey), key, true);
    this.store.TryParseValue(property, value);
  }

  protected override void OnRemoving(string key)
  {
    PropertyKey cssProperty = (PropertyKey) System.Enum.Parse(typeof (PropertyKey), key, true);
    this.store.ClearValue(cssProperty);
  }

  protected override void OnSetting(string key, string value)
  {
    PropertyKey property = (PropertyKey) System.Enum.Parse(typeof (PropertyKey), key, true);
    this.store.TryParseValue(property, value);
  }

  protected override void OnClearing()
  {
    foreach (string key in this.inner.Keys)
      this.OnRemoving(key);
  }
}
