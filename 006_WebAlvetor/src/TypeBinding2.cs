/*
 * Holds a source type, an optional target type given at construction, and a resolved flag that is
 * the only value changeable afterwards.
 */
using System;

internal sealed class TypeBinding2
{
	private Type sourceType;
	private Type targetType;
	private bool resolved;
	public TypeBinding2(Type type)
		: this(type, null)
	{
	}

	public TypeBinding2(Type type, Type collectionType)
	{
		SetSourceType(type);
		SetTargetType(collectionType);
	}

	public Type GetSourceType()
	{
		return this.sourceType;
	}

	private void SetSourceType(Type value)
	{
		this.sourceType = value;
	}

	/// <summary>
	/// True only when the two-argument constructor received a non-null second type.
	/// </summary>
	public bool HasTargetType()
	{
		return GetTargetType() != null;
	}

	public Type GetTargetType()
	{
		return this.targetType;
	}

	private void SetTargetType(Type value)
	{
		this.targetType = value;
	}

	public bool GetResolved()
	{
		return this.resolved;
	}

	public void SetResolved(bool value)
	{
		this.resolved = value;
	}
}
