/*
 * Wraps an object of one specific type, checked by its type name and a full-name substring, and
 * reads or writes its color and level properties through reflection. Every failure in the
 * constructor, including a failed type check or a null target, is rethrown wrapped in a general
 * Exception.
 */
using System;
using System.Drawing;
using System.Reflection;

internal sealed class ReflectedStyle
{
  private readonly object target;
  private readonly Type targetType;
  private readonly PropertyInfo colorProperty;
  private readonly PropertyInfo levelProperty;

  public ReflectedStyle(object target)
  {
    try
    {
      this.target = target;
      targetType = this.target.GetType();
      if (targetType.Name != StringTable.cin(301760113) || !targetType.FullName.Contains(StringTable.cin(301757496)))
        throw new ArgumentException(StringTable.cin(301760100));
      colorProperty = targetType.GetProperty(StringTable.cin(301757899));
      levelProperty = targetType.GetProperty(StringTable.cin(301760072));
    }
    catch (Exception ex)
    {
      throw new Exception(StringTable.cin(301760060), ex);
    }
  }

  public void SetColor(Color color) => colorProperty.SetValue(target, color, null);

  /// <summary>
  /// The cast requires the property to hold a boxed Color; GetLevel likewise requires a boxed int.
  /// </summary>
  public Color GetColor() => (Color) colorProperty.GetValue(target, null);

  public void SetLevel(int level) => levelProperty.SetValue(target, level, null);

  public int GetLevel() => (int) levelProperty.GetValue(target, null);
}
