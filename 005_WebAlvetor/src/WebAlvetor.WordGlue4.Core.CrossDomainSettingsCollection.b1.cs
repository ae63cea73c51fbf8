internal sealed class CascadingStyleDictionary : ObservableDictionary<string, string>
{
  private readonly WebAlvetor.WordGlue4.Layout.CascadingStyleStore store;

  public CascadingStyleDictionary(WebAlvetor.WordGlue4.Layout.CascadingStyleStore store)
  {
    this.store = store;
    // Every enum value except the None and Max markers is copied in, and only when the store holds
    // a non-null value.
    foreach (PropertyKey property in System.Linq.Enumerable.Cast<PropertyKey>((System.Collections.IEnumerable) System.Enum.GetValues(typeof (PropertyKey))))
    {
      switch (property)
      {
        case PropertyKey.None:
          continue;
        case PropertyKey.Max:
          continue;
        default:
          string value = store.gbf(property);
          if (value != null)
          {
            string name = System.Enum.GetName(typeof (PropertyKey), (object) property);
            // Written directly to the backing dictionary, so SetItem is not called and the store
            // is not written back during setup.
            this.cbt[name] = value;
            continue;
          }
          continue;
      }
    }
  }

  protected override void SetItem(string key, string value)
  {
    // Keys are parsed case-insensitively; an unknown name makes Enum.Parse throw.
    PropertyKey property = (PropertyKey) System.Enum.Parse(typeof (PropertyKey), key, true);
    this.store.gbg(property, value);
  }

  protected override void RemoveItem(string key)
  {
    PropertyKey cssProperty = (PropertyKey) System.Enum.Parse(typeof (PropertyKey), key, true);
    this.store.gbl(cssProperty);
  }

  protected override void __nadb3c9c9c319bab741fa3f5e(string key, string value)
  {
    PropertyKey property = (PropertyKey) System.Enum.Parse(typeof (PropertyKey), key, true);
    this.store.gbg(property, value);
  }

  protected override void __n373c3b33ecba8d80d5e6a5a5()
  {
    // Removes each key from the store; the local dictionary contents are not changed here.
    foreach (string key in this.cbt.Keys)
      this.RemoveItem(key);
  }
}
