// Stand-in for b2xtranslator's OfficeDrawing.OfficeShapeTypeAttribute (outside code): marks a shape class with its shape type id.
using System;

namespace BelnoNo.b2xtranslator.OfficeDrawing
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class OfficeShapeTypeAttribute : Attribute
	{
		public OfficeShapeTypeAttribute(uint typeCode)
		{
		}
	}
}
