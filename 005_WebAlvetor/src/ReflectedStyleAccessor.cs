/*
 * Wraps one object of a page type through reflection. The constructor checks the type name and
 * namespace text and caches six property handles. Each getter or setter then reads or writes one
 * of those properties on the wrapped object.
 */
using System;
using System.Reflection;

internal sealed class ReflectedStyleAccessor
{
    private readonly object _initialValue = null;
    private readonly Type _initialType;
    private readonly PropertyInfo _sizeProperty;
    private readonly PropertyInfo _visibleProperty;
    private readonly PropertyInfo _enabledProperty;
    private readonly PropertyInfo _opacityProperty;
    private readonly PropertyInfo _countProperty;
    private readonly PropertyInfo _rotationProperty;
    public ReflectedStyleAccessor(object value)
    {
        try
        {
            // A null value, a wrong type or any other failure is rethrown wrapped, with the cause
            // kept as the inner exception.
            _initialValue = value;
            _initialType = _initialValue.GetType();
            if (_initialType.Name != "Page" ||
                !_initialType.FullName.Contains("MelreDex.WordGlue")
                ) throw new ArgumentException("Value is of the wrong type to create a Rect definition");

            _sizeProperty = _initialType.GetProperty("Size");
            // These names come from the string table. A name the type lacks is cached as null and
            // fails only when its accessor is called.
            _visibleProperty = _initialType.GetProperty(StringTable.Get(301746060));
            _enabledProperty = _initialType.GetProperty(StringTable.Get(301746049));
            _opacityProperty = _initialType.GetProperty(StringTable.Get(301759506));
            _countProperty = _initialType.GetProperty(StringTable.Get(301759996));
            _rotationProperty = _initialType.GetProperty(StringTable.Get(301758707));
        }
        catch (Exception ex)
        {
            throw new Exception("Cannot initialise Page definition", ex);
        }
    }

    public void SetSize(double value)
    {
        _sizeProperty.SetValue(_initialValue, value, null);
    }

    public double GetSize()
    {
        // Getters unbox directly, so each property must hold exactly the cast type: double, bool
        // or int.
        return (double)_sizeProperty.GetValue(_initialValue, null);
    }

    public void SetVisible(bool value)
    {
        // Setters box the value, and PropertyInfo.SetValue throws if the property type differs or
        // the property has no setter.
        _visibleProperty.SetValue(_initialValue, value, null);
    }

    public bool GetVisible()
    {
        return (bool)_visibleProperty.GetValue(_initialValue, null);
    }

    public void SetEnabled(bool value)
    {
        _enabledProperty.SetValue(_initialValue, value, null);
    }

    public bool GetEnabled()
    {
        return (bool)_enabledProperty.GetValue(_initialValue, null);
    }

    public void SetOpacity(double value)
    {
        _opacityProperty.SetValue(_initialValue, value, null);
    }

    public double GetOpacity()
    {
        return (double)_opacityProperty.GetValue(_initialValue, null);
    }

    public void SetCount(int value)
    {
        _countProperty.SetValue(_initialValue, value, null);
    }

    public int GetCount()
    {
        return (int)_countProperty.GetValue(_initialValue, null);
    }

    public void SetRotation(double value)
    {
        _rotationProperty.SetValue(_initialValue, value, null);
    }

    public double GetRotation()
    {
        return (double)_rotationProperty.GetValue(_initialValue, null);
    }
}
