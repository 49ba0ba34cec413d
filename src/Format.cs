/*
 * Builds Unity rich-text log strings, optionally bold and coloured, and fills {0}-style
 * placeholders from the args.
 */
using UnityEngine;

public static class Format
{
	public static string Log(string message, bool bold)
	{
		return bold ? string.Format("<b>{0}</b>", message) : message;
	}

	public static string Log(string message, bool bold, params object[] args)
	{
		// The bold tags are added before string.Format, so placeholders inside message are still
		// filled.
		message = Format.Log(message, bold);
		return string.Format(message, args);
	}

	public static string Log(string message, string options, string close)
	{
		// Joins message, options and close in that order, with no separators.
		return string.Format("{0}{1}{2}", message, options, close);
	}

	public static string Log(string message, string options, string close, params object[] args)
	{
		message = Format.Log(message, options, close);
		return string.Format(message, args);
	}

	public static string Log(string message, UnityEngine.Color color)
	{
		return string.Format("<color={0}>{1}</color>", Color32ToARGBString(color), message);
	}

	public static string Log(string message, UnityEngine.Color color, params object[] args)
	{
		message = Format.Log(message, color);
		return string.Format(message, args);
	}

	public static string Log(string message, bool bold, UnityEngine.Color color)
	{
		// The bold tags end up inside the colour tags, as in
		// <color=#RRGGBB><b>message</b></color>.
		message = Format.Log(message, bold);
		return string.Format("<color={0}>{1}</color>", Color32ToARGBString(color), message);
	}

	public static string Log(string message, bool bold, UnityEngine.Color color, params object[] args)
	{
		message = Format.Log(message, bold, color);
		return string.Format(message, args);
	}

	/// <summary>
	/// The Color is converted to Color32 bytes and written as #RRGGBB without alpha; pure red (1,
	/// 0, 0) gives #FF0000.
	/// </summary>
	private static string Color32ToARGBString(UnityEngine.Color32 tColor)
	{
		string tEncodedColor = tColor.r.ToString("X2") + tColor.g.ToString("X2") + tColor.b.ToString("X2");
		return string.Format("#{0}", tEncodedColor);
	}
}
