using System;
using System.Reflection;

/// <summary>
/// Reads and writes six typed properties of an object through reflection; the type and property
/// names come from the string table.
/// </summary>
internal sealed class ReflectedTextOptionsAccessor {
    private readonly object Backer;
    private readonly Type Real;
    private readonly PropertyInfo ScaleProperty;
    private readonly PropertyInfo VisibleProperty;
    private readonly PropertyInfo LockedProperty;
    private readonly PropertyInfo OpacityProperty;
    private readonly PropertyInfo LevelProperty;
    private readonly PropertyInfo OffsetProperty;

    public ReflectedTextOptionsAccessor(object a) {
        try {
            Backer = a;
            Real = Backer.GetType();
            // Any failure here, including the type check, is rethrown wrapped with the original as
            // inner exception.
            if (Real.Name != StringTable.Get(1755471119) || !Real.FullName.Contains("System.Linq.Expressions")) throw new ArgumentException(StringTable.Get(1755471689));

            // A property that is not found stays null here, and its getter and setter then throw
            // on first call.
            ScaleProperty = Real.GetProperty(StringTable.Get(1755471166));
            VisibleProperty = Real.GetProperty(StringTable.Get(1755473647));
            LockedProperty = Real.GetProperty(StringTable.Get(1755473556));
            OpacityProperty = Real.GetProperty(StringTable.Get(1755471139));
            LevelProperty = Real.GetProperty(StringTable.Get(1755471313));
            OffsetProperty = Real.GetProperty(StringTable.Get(1755470532));
        } catch (Exception e) {
            throw new Exception(StringTable.Get(1755471298), e);
        }
    }

    public void SetScale(double a) {
        ScaleProperty.SetValue(Backer, a, null);
    }

    public double GetScale() {
        // Each getter casts the boxed value straight to the expected type, so a property of
        // another type throws InvalidCastException.
        return (double)ScaleProperty.GetValue(Backer, null);
    }

    public void SetVisible(bool a) {
        VisibleProperty.SetValue(Backer, a, null);
    }

    public bool GetVisible() {
        return (bool)VisibleProperty.GetValue(Backer, null);
    }

    public void SetLocked(bool a) {
        LockedProperty.SetValue(Backer, a, null);
    }

    public bool GetLocked() {
        return (bool)LockedProperty.GetValue(Backer, null);
    }

    public void SetOpacity(double a) {
        OpacityProperty.SetValue(Backer, a, null);
    }

    public double GetOpacity() {
        return (double)OpacityProperty.GetValue(Backer, null);
    }

    /// <summary>
    /// Level is an int property; passing a value of another type to SetValue throws.
    /// </summary>
    public void SetLevel(int a) {
        LevelProperty.SetValue(Backer, a, null);
    }

    public int GetLevel() {
        return (int)LevelProperty.GetValue(Backer, null);
    }

    public void SetOffset(double a) {
        OffsetProperty.SetValue(Backer, a, null);
    }

    public double GetOffset() {
        return (double)OffsetProperty.GetValue(Backer, null);
    }
}
