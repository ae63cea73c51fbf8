/*
 * Holds mutable page and layout settings: page size, orientation, printing flag, scale factors,
 * copy count, and numeric precision and format. It also holds registries of frames, pending
 * reflows, visited ids, per-id style stores and per-frame reflow callbacks.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.WordGlue4.Layout;

internal sealed class LayoutState
{
  public int PageWidth;
  public int PageHeight;
  public bool IsLandscape;
  public bool IsPrinting;
  public int ScaleX = 1;
  public int ScaleY = 1;
  public int Copies = 1;
  public int Precision = 5;
  public string Separator = string.Empty;
  public CellKey Format = CellKey.Decimal;
  /// <summary>
  /// Frame names are looked up ignoring case.
  /// </summary>
  public readonly Dictionary<string, Frame> Frames = new Dictionary<string, Frame>(StringComparer.OrdinalIgnoreCase);
  public readonly List<FrameAnchor> PendingReflows = new List<FrameAnchor>();
  public readonly ReferenceResolver Diagnostics = new ReferenceResolver();
  public HashSet<long> VisitedIds = new HashSet<long>();
  public Dictionary<long, CascadingStyleStore> StyleStores = new Dictionary<long, CascadingStyleStore>();
  public readonly Dictionary<Frame, Action<ReflowState>> ReflowCallbacks = new Dictionary<Frame, Action<ReflowState>>();
  /// <summary>
  /// Starts with the default case-sensitive comparer; only a map passed through SetNameMap becomes
  /// case-insensitive.
  /// </summary>
  private Dictionary<string, string> nameMap = new Dictionary<string, string>();

  public LayoutState()
  {
  }

  public Dictionary<string, string> GetNameMap() => nameMap;

  public void SetNameMap(Dictionary<string, string> map)
  {
    // Copies the caller's entries, so later edits to the passed dictionary do not show here. Keys
    // that differ only by case make this copy throw.
    nameMap = new Dictionary<string, string>(map, StringComparer.OrdinalIgnoreCase);
  }
}
