/*
 * Reads and writes a colour property and an index property on an object of one particular type
 * through reflection. The type and property names are taken from the string table.
 */
using System;
using System.Drawing;
using System.Reflection;

internal sealed class ReflectionColorAccessor
{
    private readonly object _target;
    private readonly Type _targetType;
    private readonly PropertyInfo _colorProperty;
    private readonly PropertyInfo _indexProperty;

    public ReflectionColorAccessor(object target)
    {
        // A type whose Name or FullName does not match raises ArgumentException. That exception,
        // or any other failure here including a null target, is rethrown wrapped in a plain
        // Exception.
        try
        {
            _target = target;
            _targetType = _target.GetType();
            if (_targetType.Name != StringTable.dtg(-1932974453) || !_targetType.FullName.Contains(StringTable.dtg(-1932973240)))
            {
                throw new ArgumentException(StringTable.dtg(-1932974402));
            }
            _colorProperty = _targetType.GetProperty(StringTable.dtg(-1932973113));
            _indexProperty = _targetType.GetProperty(StringTable.dtg(-1932975790));
        }
        catch (Exception ex)
        {
            throw new Exception(StringTable.dtg(-1932975802), ex);
        }
    }

    public void SetColor(Color color)
    {
        _colorProperty.SetValue(_target, color, null);
    }

    public Color GetColor()
    {
        return (Color)_colorProperty.GetValue(_target, null);
    }

    public void SetIndex(int index)
    {
        _indexProperty.SetValue(_target, index, null);
    }

    public int GetIndex()
    {
        return (int)_indexProperty.GetValue(_target, null);
    }
}
