using System;
using System.Reflection;

/// <summary>
/// Reads and writes two double properties on an object through reflection, after checking its
/// runtime type by name.
/// </summary>
internal sealed class ReflectedHorizontalVerticalAccessor {
    private readonly object Backer;
    private readonly Type Real;
    private readonly PropertyInfo HorizontalProperty;
    private readonly PropertyInfo VerticalProperty;

    public ReflectedHorizontalVerticalAccessor(object a) {
        try {
            Backer = a;
            Real = Backer.GetType();
            // The type check throws inside the try, so every failure surfaces as the wrapping
            // exception below.
            if (Real.Name != "XElement" || !Real.FullName.Contains("System.Linq.Expressions")) throw new ArgumentException(StringTable.Get(1755471689));

            // GetProperty returns null when the name is absent, so a missing property fails only
            // when first used.
            HorizontalProperty = Real.GetProperty("MarkupLineInfoV3");
            VerticalProperty = Real.GetProperty("PositionV3");
        } catch (Exception e) {
            throw new Exception("Internal Error: XObject could not establish delegates", e);
        }
    }

    public void SetHorizontal(double a) {
        HorizontalProperty.SetValue(Backer, a, null);
    }

    public double GetHorizontal() {
        return (double)HorizontalProperty.GetValue(Backer, null);
    }

    public void SetVertical(double a) {
        VerticalProperty.SetValue(Backer, a, null);
    }

    public double GetVertical() {
        return (double)VerticalProperty.GetValue(Backer, null);
    }
}
