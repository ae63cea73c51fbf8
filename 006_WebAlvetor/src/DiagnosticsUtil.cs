/*
 * Debugging helpers that share process-wide static state. Log appends to one text log line by
 * line, and Register hands out rising integer ids for objects. Random half-transparent colours and
 * brushes are built from a shared, seeded or supplied Random, and AppendExceptionMessages walks an
 * exception chain.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.WordGlue4.Rendering;

internal static class DiagnosticsUtil {
	//--- Fields ---
	private static System.Random random = new System.Random();
	private static readonly System.Text.StringBuilder log = new System.Text.StringBuilder();
	public static readonly Dictionary<int, object> ObjectRegistry = new Dictionary<int, object>();
	private static int nextId = 0;

	//--- Methods ---
	private static byte RandomComponent(System.Random source) {
		// Next() is cast to byte, which keeps its low eight bits, and the result is then capped at
		// 128. For example, 300 becomes 44 and 200 becomes 128.
		return System.Math.Min((byte) source.Next(), (byte) 128);
	}
	public static string GetLog() {
		return log.ToString();
	}
	public static void Log(string message) {
		log.AppendLine(message);
	}
	public static Brush CreateRandomBrush() {
		return new Brush(CreateRandomColor());
	}
	public static Brush CreateRandomBrush(int seed) {
		return new Brush(CreateRandomColor(seed));
	}
	public static Brush CreateRandomBrush(System.Random source) {
		return new Brush(CreateRandomColor(source));
	}
	public static Color CreateRandomColor() {
		return CreateRandomColor(random);
	}
	public static Color CreateRandomColor(int seed) {
		// A fresh Random is created for each call, so the same seed always gives the same colour.
		return CreateRandomColor(new System.Random(seed));
	}
	public static Color CreateRandomColor(System.Random source) {
		byte red = RandomComponent(source);
		byte green = RandomComponent(source);
		byte blue = RandomComponent(source);
		return Color.FromArgb(150, red, green, blue);
	}
	public static int Register(object value) {
		// Ids start at 0 and rise by one per call, and nextId changes nowhere else, so Add never
		// meets an existing key.
		ObjectRegistry.Add(nextId, value);
		return nextId++;
	}
	public static string AppendExceptionMessages(string text, Exception exception) {
		for (; exception != null; exception = exception.InnerException) {
			// The resource string follows each message, and the messages run from the outermost
			// exception inward.
			text = text + exception.Message + ResourceStrings.GetString(-1833399925);
		}
		return text;
	}
}
