using System.Collections.Generic;
using WebAlvetor.WordGlue4.Layout;

internal sealed partial class MetaFrame
{
	/// <summary>
	/// Follows a '/'-separated path of element names down from the frame, each step taking the first
	/// matching frame below the previous one. An empty path gives the frame itself; no match gives null.
	/// </summary>
	public static MetaFrame FindChild(Frame frame, string path)
	{
		if (string.IsNullOrEmpty(path))
		{
			return frame as MetaFrame;
		}
		foreach (string name in path.Split('/'))
		{
			if (frame == null)
			{
				return null;
			}
			List<MetaFrame> found = FindChildren(frame, name);
			frame = found.Count > 0 ? found[0] : null;
		}
		return frame as MetaFrame;
	}

	/// <summary>
	/// Every frame below the given one whose element name, with or without its prefix, is the name;
	/// in document order.
	/// </summary>
	public static List<MetaFrame> FindChildren(Frame frame, string name)
	{
		List<MetaFrame> result = new List<MetaFrame>();
		if (frame != null)
		{
			Collect(frame, name, result);
		}
		return result;
	}

	private static void Collect(Frame frame, string name, List<MetaFrame> result)
	{
		foreach (Frame child in frame.Children)
		{
			MetaFrame meta = child as MetaFrame;
			if (meta != null && meta.Name != null && (meta.Name == name || meta.Name.Substring(meta.Name.LastIndexOfAny(Separators) + 1) == name))
			{
				result.Add(meta);
			}
			Collect(child, name, result);
		}
	}
}
