using System;

namespace WebAlvetor.WordGlue4.Utilities
{
	/// <summary>
	/// What CascadingStyleStore registers for a property: the type of its value and, when the
	/// property belongs to one kind of frame, that frame type.
	/// </summary>
	internal sealed class ValueDescriptor
	{
		private readonly Type valueType;
		private readonly Type ownerType;
		private bool setByDefaultStyle;

		public ValueDescriptor(Type valueType)
		{
			this.valueType = valueType;
		}

		public ValueDescriptor(Type valueType, Type ownerType)
		{
			this.valueType = valueType;
			this.ownerType = ownerType;
		}

		public Type GetValueType()
		{
			return valueType;
		}

		/// <summary>
		/// Null when the property is not tied to a frame type.
		/// </summary>
		public Type GetOwnerType()
		{
			return ownerType;
		}

		/// <summary>
		/// Records whether the default style sets the property locally.
		/// </summary>
		public void bcg(bool value)
		{
			setByDefaultStyle = value;
		}
	}
}
