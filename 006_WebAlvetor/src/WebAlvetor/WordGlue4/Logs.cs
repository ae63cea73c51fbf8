/*
 * Holds shared logs as static settable properties. Layout, Warning and Reflow start as null until
 * assigned, while PDF starts with a new Log.
 */
using WebAlvetor.WordGlue4.Utilities;

namespace WebAlvetor.WordGlue4;
public static class Logs
{
  static private Log _Layout = null;
  static public Log Layout { get => _Layout; set { _Layout = value; } }
  static private Log _Warning = null;
  static public Log Warning { get => _Warning; set { _Warning = value; } }
  static private Log _Reflow = null;
  static public Log Reflow { get => _Reflow; set { _Reflow = value; } }
  static private Log _PDF = new Log();
  static public Log PDF { get => _PDF; set { _PDF = value; } }
}
