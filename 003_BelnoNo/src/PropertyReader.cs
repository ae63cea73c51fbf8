using System;
using System.Reflection;

/// <summary>
/// Reads a fixed set of properties from an object of a known foreign type by reflection.
/// </summary>
internal sealed class PropertyReader
{
  /// <summary>
  /// The object whose properties are read.
  /// </summary>
  private readonly object target;

  /// <summary>
  /// The type of the target.
  /// </summary>
  private readonly Type targetType;

  /// <summary>
  /// The text property.
  /// </summary>
  private readonly PropertyInfo textProperty;

  /// <summary>
  /// The integer property.
  /// </summary>
  private readonly PropertyInfo intProperty;

  /// <summary>
  /// The boolean property.
  /// </summary>
  private readonly PropertyInfo boolProperty;

  /// <summary>
  /// The integer array property.
  /// </summary>
  private readonly PropertyInfo arrayProperty;

  /// <summary>
  /// Initializes a new instance of the <see cref="PropertyReader"/> class.
  /// </summary>
  /// <param name="target">
  /// The object to read from.
  /// </param>
  public PropertyReader(object target)
  {
    try
    {
      this.target = target;
      // A null target throws here and is wrapped along with every other failure.
      this.targetType = this.target.GetType();

      // Both the simple type name and part of the full name are checked before any properties are
      // looked up.
      if (this.targetType.Name != StringTable.Get(1755471649) || !this.targetType.FullName.Contains(StringTable.Get(1755469085)))
      {
        throw new ArgumentException(StringTable.Get(1755471689));
      }

      // GetProperty returns null for a missing name; the getters then fail with
      // NullReferenceException when called, not here.
      this.textProperty = this.targetType.GetProperty(StringTable.Get(1755471829));
      this.intProperty = this.targetType.GetProperty(StringTable.Get(1755471834));
      this.boolProperty = this.targetType.GetProperty(StringTable.Get(1755473556));
      this.arrayProperty = this.targetType.GetProperty(StringTable.Get(1755471821));
    }
    catch (Exception ex)
    {
      throw new Exception(StringTable.Get(1755471856), ex);
    }
  }

  /// <summary>
  /// Gets the text value.
  /// </summary>
  public string GetText()
  {
    return (string)this.textProperty.GetValue(this.target, null);
  }

  /// <summary>
  /// Gets the integer value.
  /// </summary>
  public int GetInt()
  {
    // The casts unbox; a property of a different type throws InvalidCastException.
    return (int)this.intProperty.GetValue(this.target, null);
  }

  /// <summary>
  /// Gets the boolean value.
  /// </summary>
  public bool GetBool()
  {
    return (bool)this.boolProperty.GetValue(this.target, null);
  }

  /// <summary>
  /// Gets the integer array value.
  /// </summary>
  public int[] GetArray()
  {
    return (int[])this.arrayProperty.GetValue(this.target, null);
  }
}
