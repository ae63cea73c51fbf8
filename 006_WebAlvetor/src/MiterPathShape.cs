/*
 * Defines the Office drawing shape type registered under number 105 by filling the inherited
 * ShapeType settings in its constructor. It turns ShapeConcentricFill off, uses miter joins, and
 * takes its path, forty-nine formulas, adjustment values, connector locations and angles, text box
 * rectangle and three handles from ResourceStrings by numeric key. Nothing is computed here; every
 * geometry value is a looked-up string assigned once when the shape type is constructed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;

  [OfficeShapeType(
    105)]
  internal sealed class MiterPathShape : ShapeType
  {
    public MiterPathShape()
    {

      // Concentric fill is explicitly disabled, whereas the arc and concentric path shapes in this
      // set enable it.
      ShapeConcentricFill = false;

      Joins = JoinStyle.miter;

      Path = ResourceStrings.GetString(-1833322563);

      // A fresh list replaces whatever Formulas held; entries are appended in the order written,
      // so each formula's index in the list is fixed by the position of its Add call, and
      // inserting or removing one shifts the index of every later entry.
      Formulas = new List<String>();
      Formulas.Add(ResourceStrings.GetString(-1833332224));
      Formulas.Add(ResourceStrings.GetString(-1833332209));
      Formulas.Add(ResourceStrings.GetString(-1833323461));
      Formulas.Add(ResourceStrings.GetString(-1833323479));
      Formulas.Add(ResourceStrings.GetString(-1833323298));
      Formulas.Add(ResourceStrings.GetString(-1833323277));
      Formulas.Add(ResourceStrings.GetString(-1833323287));
      Formulas.Add(ResourceStrings.GetString(-1833333712));
      Formulas.Add(ResourceStrings.GetString(-1833323363));
      Formulas.Add(ResourceStrings.GetString(-1833323343));
      Formulas.Add(ResourceStrings.GetString(-1833323354));
      Formulas.Add(ResourceStrings.GetString(-1833323197));
      Formulas.Add(ResourceStrings.GetString(-1833323148));
      Formulas.Add(ResourceStrings.GetString(-1833323155));
      Formulas.Add(ResourceStrings.GetString(-1833323234));
      Formulas.Add(ResourceStrings.GetString(-1833323210));
      Formulas.Add(ResourceStrings.GetString(-1833323221));
      Formulas.Add(ResourceStrings.GetString(-1833323044));
      Formulas.Add(ResourceStrings.GetString(-1833323057));
      Formulas.Add(ResourceStrings.GetString(-1833323035));
      Formulas.Add(ResourceStrings.GetString(-1833323111));
      Formulas.Add(ResourceStrings.GetString(-1833323124));
      Formulas.Add(ResourceStrings.GetString(-1833323073));
      Formulas.Add(ResourceStrings.GetString(-1833323951));
      Formulas.Add(ResourceStrings.GetString(-1833323961));
      Formulas.Add(ResourceStrings.GetString(-1833323909));
      Formulas.Add(ResourceStrings.GetString(-1833324009));
      Formulas.Add(ResourceStrings.GetString(-1833324020));
      Formulas.Add(ResourceStrings.GetString(-1833323999));
      Formulas.Add(ResourceStrings.GetString(-1833323821));
      Formulas.Add(ResourceStrings.GetString(-1833323836));
      Formulas.Add(ResourceStrings.GetString(-1833323781));
      Formulas.Add(ResourceStrings.GetString(-1833334227));
      Formulas.Add(ResourceStrings.GetString(-1833323881));
      Formulas.Add(ResourceStrings.GetString(-1833323896));
      Formulas.Add(ResourceStrings.GetString(-1833323867));
      Formulas.Add(ResourceStrings.GetString(-1833323690));
      Formulas.Add(ResourceStrings.GetString(-1833323702));
      Formulas.Add(ResourceStrings.GetString(-1833323653));
      Formulas.Add(ResourceStrings.GetString(-1833323760));
      Formulas.Add(ResourceStrings.GetString(-1833323764));
      Formulas.Add(ResourceStrings.GetString(-1833333693));
      Formulas.Add(ResourceStrings.GetString(-1833323743));
      Formulas.Add(ResourceStrings.GetString(-1833323556));
      Formulas.Add(ResourceStrings.GetString(-1833323531));
      Formulas.Add(ResourceStrings.GetString(-1833323546));
      Formulas.Add(ResourceStrings.GetString(-1833323624));
      Formulas.Add(ResourceStrings.GetString(-1833323635));
      Formulas.Add(ResourceStrings.GetString(-1833323608));


      // AdjustmentValues is a single string rather than a list.
      AdjustmentValues = ResourceStrings.GetString(-1833324474);

      ConnectorLocations = ResourceStrings.GetString(-1833324418);
      // This shape also sets ConnectorAngles, which neither of the other two path shapes here
      // assigns.
      ConnectorAngles = ResourceStrings.GetString(-1833324535);

      TextboxRectangle = ResourceStrings.GetString(-1833324484);

      // Handles is rebuilt as a new list holding three handles in the order added.
      Handles = new List<BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType.Handle>();

      // The first two handles each pair a position with an xrange and leave yrange unset.
      ShapeType.Handle h1 = new ShapeType.Handle();
      h1.position = ResourceStrings.GetString(-1833324334);
      h1.xrange = ResourceStrings.GetString(-1833324343);
      Handles.Add(h1);

      ShapeType.Handle h2 = new ShapeType.Handle();
      h2.position = ResourceStrings.GetString(-1833324297);
      h2.xrange = ResourceStrings.GetString(-1833324310);
      Handles.Add(h2);

      // The third handle sets yrange instead of xrange.
      ShapeType.Handle h3 = new ShapeType.Handle();
      h3.position = ResourceStrings.GetString(-1833324392);
      h3.yrange = ResourceStrings.GetString(-1833324401);
      Handles.Add(h3);



    }
  }
