// Stand-in for b2xtranslator's OfficeDrawing.Shapetypes.ShapeType (outside code): the plain data holder the library's shape classes fill in their constructors.
using System.Collections.Generic;

namespace BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes
{
	public abstract class ShapeType
	{
		public enum JoinStyle
		{
			round,
			miter
		}

		/// <summary>
		/// One adjust handle of the shape: its position and the ranges it may move in, as formula text.
		/// </summary>
		public class Handle
		{
			public string position;
			public string xrange;
			public string yrange;
			public string polar;
			public string radiusrange;
			public string switchHandle;
		}

		public string Path;
		public List<string> Formulas;
		public string AdjustmentValues;
		public string ConnectorLocations;
		public string ConnectorAngles;
		public string TextboxRectangle;
		public string Limo;
		public bool ShapeConcentricFill;
		public JoinStyle Joins;
		public List<Handle> Handles;
	}
}
