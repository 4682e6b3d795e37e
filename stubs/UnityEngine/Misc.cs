// Stand-in for the Unity 4 engine: Debug, Screen, Caching, Handheld, GUILayout.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Writes to standard error, so the program's own output stays clean.
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }
	}

	public enum FullScreenMovieControlMode { CancelOnInput = 2 }

	// No video player: logs the movie it would play.
	public class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Console.Error.WriteLine("[Handheld] play movie " + path);
			return true;
		}
	}

	public sealed class GUILayoutOption { }

	// Immediate-mode GUI without a screen: each label and button is logged the first time it is drawn;
	// a button returns true once after Engine.ClickGUI(its text).
	public class GUILayout
	{
		internal static readonly HashSet<string> s_seen = new HashSet<string>();
		internal static readonly List<string> s_clicks = new List<string>();
		static void Show(string kind, string text) { if (s_seen.Add(kind + text)) Console.Error.WriteLine("[GUILayout] " + kind + ": " + text); }
		public static void Label(string text, params GUILayoutOption[] options) { Show("Label", text); }
		public static bool Button(string text, params GUILayoutOption[] options) { Show("Button", text); return s_clicks.Remove(text); }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
	}
}
