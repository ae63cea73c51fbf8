/*
 * Wraps one object of a particular frame type through reflection. Its property and method handles
 * are cached once in the constructor, so each getter and setter is a single reflective call on
 * that object. Before anything is cached, the object is checked by type name and by namespace
 * text.
 */
using System;
using System.Reflection;

internal sealed class ReflectedLayoutAccessor
{
    private readonly object _initialValue = null;
    private readonly Type _initialType;
    private readonly PropertyInfo _kindProperty;
    private readonly PropertyInfo _xProperty;
    private readonly PropertyInfo _yProperty;
    private readonly PropertyInfo _widthProperty;
    private readonly PropertyInfo _heightProperty;
    private readonly MethodInfo _setBoundsMethod;
    private readonly PropertyInfo _oldBoundsProperty;
    public ReflectedLayoutAccessor(object value)
    {
        // Any failure is rethrown wrapped, with the original kept as the inner exception. This
        // includes a null value, where GetType throws, and the wrong-type ArgumentException.
        try
        {
            _initialValue = value;
            _initialType = _initialValue.GetType();
            if (_initialType.Name != "Frame" ||
                !_initialType.FullName.Contains("MelreDex.WordGlue")
                ) throw new ArgumentException("Value is of the wrong type to create a Rect definition");

            // GetProperty returns null for a name the type lacks; that only fails later, when the
            // matching accessor is called.
            _kindProperty = _initialType.GetProperty(StringTable.Get(301759618));
            _xProperty = _initialType.GetProperty("X");
            _yProperty = _initialType.GetProperty("Y");
            _widthProperty = _initialType.GetProperty("Width");
            _heightProperty = _initialType.GetProperty("Height");
            // Only a public method taking exactly four double parameters matches.
            _setBoundsMethod = _initialType.GetMethod("SetBounds", new Type[] { typeof(double), typeof(double), typeof(double), typeof(double) });
            _oldBoundsProperty = _initialType.GetProperty("OldBounds");
        }
        catch (Exception ex)
        {
            throw new Exception("Cannot initialise Rect definition", ex);
        }
    }

    public Type GetTargetType()
    {
        return _initialValue.GetType();
    }

    public void SetKind(string value)
    {
        // Enum.Parse turns the name into the property's own enum type, and a name that is not a
        // member throws.
        _kindProperty.SetValue(_initialValue, Enum.Parse(_kindProperty.PropertyType, value), null);
    }

    public string GetKind()
    {
        return _kindProperty.GetValue(_initialValue, null).ToString();
    }

    public void SetX(double value)
    {
        _xProperty.SetValue(_initialValue, value, null);
    }

    public double GetX()
    {
        // The unboxing cast needs the property to be exactly double; any other numeric type throws
        // InvalidCastException.
        return (double)_xProperty.GetValue(_initialValue, null);
    }

    public void SetY(double value)
    {
        _yProperty.SetValue(_initialValue, value, null);
    }

    public double GetY()
    {
        return (double)_yProperty.GetValue(_initialValue, null);
    }

    public void SetWidth(double value)
    {
        _widthProperty.SetValue(_initialValue, value, null);
    }

    public double GetWidth()
    {
        return (double)_widthProperty.GetValue(_initialValue, null);
    }

    public void SetHeight(double value)
    {
        _heightProperty.SetValue(_initialValue, value, null);
    }

    public double GetHeight()
    {
        return (double)_heightProperty.GetValue(_initialValue, null);
    }

    public void SetName(string value)
    {
        _oldBoundsProperty.SetValue(_initialValue, value, null);
    }

    public string GetName()
    {
        return (string)_oldBoundsProperty.GetValue(_initialValue, null);
    }

    public void SetBounds(double x, double y, double w, double h)
    {
        // The four values are boxed into an argument array in x, y, w, h order to match the cached
        // overload.
        _setBoundsMethod.Invoke(_initialValue, new object[] { x, y, w, h });
    }
}
