/*
 * Reads and writes two double-valued properties of an object through reflection. The constructor
 * first checks that the object's type name matches an expected value and that its full name
 * contains an expected part.
 */
using System;
using System.CodeDom.Compiler;
using System.Reflection;

sealed class ReflectedDimensions
{
	public ReflectedDimensions(object oTimeline)
	{
		try
		{
			this.target = oTimeline;
			this.targetType = this.target.GetType();
			if (this.targetType.Name != StringTable.cin(301759691) || !this.targetType.FullName.Contains(StringTable.cin(301757496)))
			{
				throw new ArgumentException(StringTable.cin(301760100));
			}
			this.widthProperty = this.targetType.GetProperty(StringTable.cin(301763304));
			this.heightProperty = this.targetType.GetProperty(StringTable.cin(301789045));
		}
		catch (Exception ex)
		{
			// A null argument, a name mismatch and any reflection failure all surface as this one
			// exception, with the cause as its inner exception.
			throw new Exception(StringTable.cin(301759678), ex);
		}
	}

	public void SetWidth(double value)
	{
		this.widthProperty.SetValue(this.target, value, null);
	}

	public double GetWidth()
	{
		// The unboxing cast requires the property to return exactly a double.
		return (double)this.widthProperty.GetValue(this.target, null);
	}

	public void SetHeight(double value)
	{
		this.heightProperty.SetValue(this.target, value, null);
	}

	public double GetHeight()
	{
		return (double)this.heightProperty.GetValue(this.target, null);
	}

	private readonly object target;

	private readonly Type targetType;

	private readonly PropertyInfo widthProperty;

	private readonly PropertyInfo heightProperty;
}
