/*
 * Wraps an object from the WordGlue4 Dom type family and calls its SetKerning(bool) and
 * SetFaceName(string, bool) through reflection. TryCreate finds a Rendering.RenderingContext type
 * in the given type's assembly, caches its parameterless constructor in a static field shared by
 * all calls, and wraps a new instance.
 */
using System;
using System.Reflection;

internal sealed class ReflectionProxy
{
	private static ConstructorInfo _constructor;

	internal readonly object Target;

	private readonly MethodInfo _setFlagMethod;

	private readonly MethodInfo _setNamedFlagMethod;

	public ReflectionProxy(object target)
	{
		try
		{
			Target = target;
			Type type = Target.GetType();
			// Any failure while checking the hierarchy or looking up methods is rethrown wrapped,
			// with the same message.
			ReflectionProxy2.EnsureTypeInHierarchy(type, "WebAlvetor.WordGlue4.Dom", StringTable.cin(301760428));
			_setFlagMethod = type.GetMethod("SetKerning", new Type[]
			{
				typeof(bool)
			});
			_setNamedFlagMethod = type.GetMethod("SetFaceName", new Type[]
			{
				typeof(string),
				typeof(bool)
			});
		}
		catch (Exception ex)
		{
			throw new Exception("Failed creating TypeHelper.", ex);
		}
	}

	public static ReflectionProxy TryCreate(Type type)
	{
		bool rejected = false;
		try
		{
			if (_constructor == null)
			{
				if (!type.FullName.Contains("WebAlvetor.WordGlue4.Dom"))
				{
					rejected = true;
					throw new ArgumentException("Type is not WordGlue Dom based.");
				}
				// Drops the type's own name and keeps the namespace with its trailing dot, so
				// "A.Dom.X" becomes "A.Dom." before "Rendering.RenderingContext" is appended.
				string text = type.FullName.Substring(0, type.FullName.Length - type.Name.Length);
				type = type.Assembly.GetType(text + "Rendering.RenderingContext", false);
				if (type != null)
				{
					_constructor = type.GetConstructor(Type.EmptyTypes);
				}
			}
			if (_constructor != null)
			{
				return new ReflectionProxy(_constructor.Invoke(null));
			}
		}
		catch (Exception ex)
		{
			// Only the namespace rejection is rethrown; any other failure ends in a null return.
			if (rejected)
			{
				throw new Exception("Failed creating TypeHelper.", ex);
			}
		}
		return null;
	}

	public Type GetTargetType()
	{
		return Target.GetType();
	}

	public void SetFlag(bool value)
	{
		_setFlagMethod.Invoke(Target, new object[]
		{
			value
		});
	}

	public void SetNamedFlag(string name, bool value)
	{
		_setNamedFlagMethod.Invoke(Target, new object[]
		{
			name,
			value
		});
	}
}
