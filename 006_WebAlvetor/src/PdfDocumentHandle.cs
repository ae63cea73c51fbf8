/*
 * Wraps an object whose type, or a base type, must match a namespace and type name from the
 * resource table. The constructor looks up about two dozen properties and methods of that type by
 * reflection once and caches them. It also reads six property values into their own wrapper
 * classes. The public methods then get, set or invoke those cached members on the wrapped object,
 * converting results to int, double, bool or string. Any failure during construction is rethrown
 * as one Exception with the cause as its inner exception.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;

internal sealed partial class PdfDocumentHandle
{
    /// <summary>
    /// The wrapped instance. Every accessor reads or invokes members on this object.
    /// </summary>
    private readonly object target;

    /// <summary>
    /// Cached so that lookups and the type checks share one Type instance.
    /// </summary>
    private readonly Type targetType;

    private readonly System.Reflection.PropertyInfo enumProperty;

    private readonly ReflectedElement firstNested;

    private readonly ReflectedElement secondNested;

    private readonly System.Reflection.PropertyInfo flagProperty;

    private readonly ColorPropertyBinder thirdNested;

    private readonly System.Reflection.PropertyInfo ratioProperty;

    private readonly System.Reflection.MethodInfo fourDoublesMethod;

    private readonly System.Reflection.MethodInfo firstIntMethod;

    private readonly System.Reflection.MethodInfo secondIntMethod;

    private readonly System.Reflection.MethodInfo boolMethod;

    private readonly ReflectedDimensions fourthNested;

    private readonly StateHandle fifthNested;

    private readonly LayoutSettingsAccessor sixthNested;

    private readonly System.Reflection.PropertyInfo counterProperty;

    private readonly System.Reflection.MethodInfo stringMethod;

    private readonly System.Reflection.MethodInfo mixedMethod;

    private readonly System.Reflection.PropertyInfo limitProperty;

    private readonly System.Reflection.MethodInfo stringAltMethod;

    private readonly System.Reflection.MethodInfo bytesMethod;

    private readonly System.Reflection.MethodInfo bitmapMethod;

    private readonly System.Reflection.MethodInfo objectIntMethod;

    private readonly System.Reflection.MethodInfo stringQueryMethod;

    private readonly System.Reflection.MethodInfo intStringStringMethod;

    private readonly System.Reflection.MethodInfo intStringMethod;

    private readonly System.Reflection.MethodInfo intStringDoubleMethod;

    private readonly System.Reflection.MethodInfo twoStringsMethod;

    private readonly System.Reflection.MethodInfo noArgsAMethod;

    private readonly System.Reflection.MethodInfo noArgsBMethod;

    private readonly System.Reflection.PropertyInfo pageIndexProperty;

    private readonly System.Reflection.PropertyInfo sectionIndexProperty;

    private readonly System.Reflection.PropertyInfo rowIndexProperty;

    private readonly System.Reflection.PropertyInfo textProperty;

    private readonly System.Reflection.PropertyInfo nestedValueProperty;

    /// <summary>
    /// Lookup order matters here: firstNested must exist before objectIntMethod is looked up,
    /// because that lookup uses firstNested's type as a parameter type.
    /// </summary>
    public PdfDocumentHandle(object target)
    {
        try
        {
            this.target = target;
            this.targetType = this.target.GetType();
            // Checks the type before any member lookup, so a wrong object fails here instead of
            // partway through the lookups.
            PdfDocumentHandle.RequireTypeInHierarchy(this.targetType, ResourceStrings.GetString(-1833420722), ResourceStrings.GetString(-1833420675));
            // These property lookups use public binding only. A name not found leaves the field
            // null, and the failure shows only when the related accessor is first called.
            this.enumProperty = this.targetType.GetProperty(ResourceStrings.GetString(-1833420697));
            this.flagProperty = this.targetType.GetProperty(ResourceStrings.GetString(-1833420781));
            this.ratioProperty = this.targetType.GetProperty(ResourceStrings.GetString(-1833420799));
            this.counterProperty = this.targetType.GetProperty(ResourceStrings.GetString(-1833420787));
            this.limitProperty = this.targetType.GetProperty(ResourceStrings.GetString(-1833420746));
            // The six nested values are read once, now. Each wrapper therefore holds the object
            // the property returned at construction, even if the target's property is later
            // replaced.
            this.firstNested = new ReflectedElement(this.targetType.GetProperty(ResourceStrings.GetString(-1833420761)).GetValue(this.target, null));
            this.secondNested = new ReflectedElement(this.targetType.GetProperty(ResourceStrings.GetString(-1833420592)).GetValue(this.target, null));
            this.thirdNested = new ColorPropertyBinder(this.targetType.GetProperty(ResourceStrings.GetString(-1833420607)).GetValue(this.target, null));
            this.fourthNested = new ReflectedDimensions(this.targetType.GetProperty(ResourceStrings.GetString(-1833420595)).GetValue(this.target, null));
            this.fifthNested = new StateHandle(this.targetType.GetProperty(ResourceStrings.GetString(-1833420553)).GetValue(this.target, null));
            this.sixthNested = new LayoutSettingsAccessor(this.targetType.GetProperty(ResourceStrings.GetString(-1833420569)).GetValue(this.target, null));
            // Passing exact parameter types picks one overload. A method with no exact match
            // leaves the field null.
            this.fourDoublesMethod = this.targetType.GetMethod(ResourceStrings.GetString(-1833420649), new Type[]
            {
                typeof(double),
                typeof(double),
                typeof(double),
                typeof(double)
            });
            this.firstIntMethod = this.targetType.GetMethod(ResourceStrings.GetString(-1833420667), Type.EmptyTypes);
            this.secondIntMethod = this.targetType.GetMethod(ResourceStrings.GetString(-1833420622), Type.EmptyTypes);
            this.boolMethod = this.targetType.GetMethod(ResourceStrings.GetString(-1833420638), new Type[]
            {
                typeof(bool)
            });
            this.stringMethod = this.targetType.GetMethod(ResourceStrings.GetString(-1833420464), new Type[]
            {
                typeof(string)
            });
            this.mixedMethod = this.targetType.GetMethod(ResourceStrings.GetString(-1833420450), new Type[]
            {
                typeof(string),
                typeof(string),
                typeof(bool),
                typeof(bool),
                typeof(bool)
            });
            this.stringAltMethod = this.targetType.GetMethod(ResourceStrings.GetString(-1833420466), new Type[]
            {
                typeof(string)
            });
            this.bytesMethod = this.targetType.GetMethod(ResourceStrings.GetString(-1833420420), new Type[]
            {
                typeof(byte[])
            });
            this.bitmapMethod = this.targetType.GetMethod(ResourceStrings.GetString(-1833420527), new Type[]
            {
                typeof(Bitmap),
                typeof(bool)
            });
            // The third parameter type comes from the first nested value's type, which is why
            // InvokeObjectInt can only pass null for it.
            this.objectIntMethod = this.targetType.GetMethod(ResourceStrings.GetString(-1833420540), new Type[]
            {
                this.targetType,
                typeof(int),
                this.firstNested.GetTargetType()
            });
            this.stringQueryMethod = this.targetType.GetMethod(ResourceStrings.GetString(-1833420490), new Type[]
            {
                typeof(string)
            });
            // This lookup and the next two share the (int, string) signature and differ only in
            // the method name. Their wrappers cast the results to string, int and double
            // respectively.
            this.intStringStringMethod = this.targetType.GetMethod(ResourceStrings.GetString(-1833420506), new Type[]
            {
                typeof(int),
                typeof(string)
            });
            this.intStringMethod = this.targetType.GetMethod(ResourceStrings.GetString(-1833420332), new Type[]
            {
                typeof(int),
                typeof(string)
            });
            this.intStringDoubleMethod = this.targetType.GetMethod(ResourceStrings.GetString(-1833420345), new Type[]
            {
                typeof(int),
                typeof(string)
            });
            // Takes an int and two strings, and its wrapper discards any return value.
            this.twoStringsMethod = this.targetType.GetMethod(ResourceStrings.GetString(-1833420293), new Type[]
            {
                typeof(int),
                typeof(string),
                typeof(string)
            });
            // new Type[0] selects the parameterless overload, the same as Type.EmptyTypes used
            // above.
            this.noArgsAMethod = this.targetType.GetMethod(ResourceStrings.GetString(-1833420311), new Type[0]);
            this.noArgsBMethod = this.targetType.GetMethod(ResourceStrings.GetString(-1833420393), new Type[0]);
            this.pageIndexProperty = this.targetType.GetProperty(ResourceStrings.GetString(-1833420411));
            this.sectionIndexProperty = this.targetType.GetProperty(ResourceStrings.GetString(-1833420402));
            this.rowIndexProperty = this.targetType.GetProperty(ResourceStrings.GetString(-1833420357));
            this.textProperty = this.targetType.GetProperty(ResourceStrings.GetString(-1833420374));
            // Unlike the other property lookups, this one also finds a non-public instance
            // property.
            this.nestedValueProperty = this.targetType.GetProperty(ResourceStrings.GetString(-1833421224), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
        }
        catch (Exception ex)
        {
            // Any lookup or property-read failure, including a NullReferenceException from a
            // missing nested property, becomes a single Exception with the cause kept as inner.
            throw new Exception(ResourceStrings.GetString(-1833421240), ex);
        }
    }

    public Type GetTargetType()
    {
        return this.targetType;
    }

    // Helper method that throws an exception if this class type does not match our expectation.
    public static void RequireTypeInHierarchy(Type type, string namespaceName, string typeName)
    {
        // Walks up from the given type through each base type until a match is found or object's
        // base, null, is reached.
        while (type != null)
        {
            // The simple name must match exactly, but the namespace is only a substring test
            // against the full name. So a namespace string found inside a longer full name also
            // passes.
            if (type.Name == typeName && type.FullName.Contains(namespaceName))
            {
                return;
            }
            type = type.BaseType;
        }
        // Reached only when no type in the chain matched. The message names both expected parts.
        throw new ArgumentException(ResourceStrings.GetString(-1833421289) + namespaceName + ResourceStrings.GetString(-1833394194) + typeName + ResourceStrings.GetString(-1833421266));
    }

    public void SetEnumValue(string value)
    {
        // Enum.Parse converts the name to the property's own enum type and throws
        // ArgumentException for a name it cannot parse.
        this.enumProperty.SetValue(this.target, Enum.Parse(this.enumProperty.PropertyType, value), null);
    }

    public string GetEnumValue()
    {
        // The enum's ToString gives its name, which SetEnumValue can parse back.
        return this.enumProperty.GetValue(this.target, null).ToString();
    }

    public void SetFlag(bool value)
    {
        this.flagProperty.SetValue(this.target, value, null);
    }

    public bool GetFlag()
    {
        // The boxed property value is unboxed directly, so the property must really be a bool.
        return (bool)this.flagProperty.GetValue(this.target, null);
    }

    public void SetRatio(double value)
    {
        this.ratioProperty.SetValue(this.target, value, null);
    }

    public double GetRatio()
    {
        // Unboxing to double requires the property to hold a double exactly, not another numeric
        // type.
        return (double)this.ratioProperty.GetValue(this.target, null);
    }

    public void SetCounter(int value)
    {
        this.counterProperty.SetValue(this.target, value, null);
    }

    public int GetCounter()
    {
        return (int)this.counterProperty.GetValue(this.target, null);
    }

    public void SetLimit(int value)
    {
        this.limitProperty.SetValue(this.target, value, null);
    }

    public int GetLimit()
    {
        return (int)this.limitProperty.GetValue(this.target, null);
    }

    public int GetPageIndex()
    {
        return (int)this.pageIndexProperty.GetValue(this.target, null);
    }

    public void SetSectionIndex(int value)
    {
        this.sectionIndexProperty.SetValue(this.target, value, null);
    }

    public int GetSectionIndex()
    {
        return (int)this.sectionIndexProperty.GetValue(this.target, null);
    }

    public void SetRowIndex(int value)
    {
        this.rowIndexProperty.SetValue(this.target, value, null);
    }

    public int GetRowIndex()
    {
        return (int)this.rowIndexProperty.GetValue(this.target, null);
    }

    public void SetText(string value)
    {
        this.textProperty.SetValue(this.target, value, null);
    }

    public string GetText()
    {
        return (string)this.textProperty.GetValue(this.target, null);
    }

    public void SetNestedValue(PdfBinding value)
    {
        // Unwraps the binding to the raw object it carries, and a null binding clears the property
        // to null.
        this.nestedValueProperty.SetValue(this.target, (value != null) ? value.WrappedObject : null, null);
    }

    public PdfBinding GetNestedValue()
    {
        // A new PdfBinding is built on each call, so two calls return different wrapper instances
        // over the same object.
        object value = this.nestedValueProperty.GetValue(this.target, null);
        if (value != null)
        {
            return new PdfBinding(value);
        }
        return null;
    }

    /// <summary>
    /// Returns the wrapper built in the constructor, not a fresh read of the property.
    /// </summary>
    public ReflectedElement GetFirstNested()
    {
        return this.firstNested;
    }

    public ReflectedElement GetSecondNested()
    {
        return this.secondNested;
    }

    public ColorPropertyBinder GetThirdNested()
    {
        return this.thirdNested;
    }

    public ReflectedDimensions GetFourthNested()
    {
        return this.fourthNested;
    }

    public StateHandle GetFifthNested()
    {
        return this.fifthNested;
    }

    public LayoutSettingsAccessor GetSixthNested()
    {
        return this.sixthNested;
    }

    public int InvokeFourDoubles(double value, double value2, double value3, double value4)
    {
        // Arguments are boxed into an array for reflection, and the boxed result is unboxed to
        // int. An exception inside the target method reaches the caller wrapped in
        // TargetInvocationException.
        return (int)this.fourDoublesMethod.Invoke(this.target, new object[]
        {
            value,
            value2,
            value3,
            value4
        });
    }

    public int InvokeFirstInt()
    {
        return (int)this.firstIntMethod.Invoke(this.target, null);
    }

    public int InvokeSecondInt()
    {
        return (int)this.secondIntMethod.Invoke(this.target, null);
    }

    public int InvokeBool(bool value)
    {
        return (int)this.boolMethod.Invoke(this.target, new object[]
        {
            value
        });
    }

    public int InvokeString(string value)
    {
        return (int)this.stringMethod.Invoke(this.target, new object[]
        {
            value
        });
    }

    public int InvokeMixed(string value, string value2, bool value3, bool value4, bool value5)
    {
        return (int)this.mixedMethod.Invoke(this.target, new object[]
        {
            value,
            value2,
            value3,
            value4,
            value5
        });
    }

    public int InvokeStringAlt(string value)
    {
        return (int)this.stringAltMethod.Invoke(this.target, new object[]
        {
            value
        });
    }

    public int InvokeBytes(byte[] value)
    {
        return (int)this.bytesMethod.Invoke(this.target, new object[]
        {
            value
        });
    }

    public int InvokeBitmap(Bitmap value, bool value2)
    {
        return (int)this.bitmapMethod.Invoke(this.target, new object[]
        {
            value,
            value2
        });
    }

    /// <summary>
    /// The argument must be non-null and pass the same type check as the target. Otherwise GetType
    /// or RequireTypeInHierarchy throws before anything is invoked.
    /// </summary>
    public int InvokeObjectInt(object value, int value2)
    {
        PdfDocumentHandle.RequireTypeInHierarchy(value.GetType(), ResourceStrings.GetString(-1833420722), ResourceStrings.GetString(-1833420675));
        // The third argument is always null, since this wrapper offers no way to supply it.
        return (int)this.objectIntMethod.Invoke(this.target, new object[]
        {
            value,
            value2,
            null
        });
    }

    public int InvokeStringQuery(string value)
    {
        return (int)this.stringQueryMethod.Invoke(this.target, new object[]
        {
            value
        });
    }

    public string InvokeIntStringString(int value, string value2)
    {
        // The only invoke wrapper that returns a string.
        return (string)this.intStringStringMethod.Invoke(this.target, new object[]
        {
            value,
            value2
        });
    }

    public int InvokeIntString(int value, string value2)
    {
        return (int)this.intStringMethod.Invoke(this.target, new object[]
        {
            value,
            value2
        });
    }

    public double InvokeIntStringDouble(int value, string value2)
    {
        return (double)this.intStringDoubleMethod.Invoke(this.target, new object[]
        {
            value,
            value2
        });
    }

    public void InvokeTwoStrings(int value, string value2, string value3)
    {
        // The invocation result, if any, is discarded.
        this.twoStringsMethod.Invoke(this.target, new object[]
        {
            value,
            value2,
            value3
        });
    }

    public int InvokeNoArgsB()
    {
        // An empty argument array matches the parameterless method found with new Type[0].
        return (int)this.noArgsBMethod.Invoke(this.target, new object[0]);
    }

    public int InvokeNoArgsA()
    {
        return (int)this.noArgsAMethod.Invoke(this.target, new object[0]);
    }
}
