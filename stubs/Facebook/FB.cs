// Stand-in for the Facebook Unity SDK 5/6 (FB, FB.Canvas, FBResult, FBScreen, the delegates, Facebook.HttpMethod): sign-in succeeds at once; feeds, API calls and canvas sizes are recorded, not sent.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { GET, POST }
}

public delegate void FacebookDelegate(FBResult result);
public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);

public class FBResult
{
	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}

	public string Text { get; private set; }
	public string Error { get; private set; }
}

// One FB.API call as asked: the form's text fields and the byte size of its binary fields.
public class FBApiCall
{
	public string Query;
	public Facebook.HttpMethod Method;
	public Dictionary<string, string> Fields = new Dictionary<string, string>();
	public Dictionary<string, int> BinarySizes = new Dictionary<string, int>();
}

public static class FB
{
	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }
	public static string LastLoginScope;

	// What was asked, in order (tests read them).
	public static readonly List<Dictionary<string, string>> Feeds = new List<Dictionary<string, string>>();
	public static readonly List<FBApiCall> ApiCalls = new List<FBApiCall>();

	// Stand-in only: back to a fresh start (not initialized, logged out, nothing recorded).
	public static void Reset()
	{
		IsInitialized = IsLoggedIn = false;
		LastLoginScope = null;
		Feeds.Clear();
		ApiCalls.Clear();
		Canvas.Width = Canvas.Height = Canvas.PreferredFullscreenWidth = 0;
		Canvas.Fullscreen = false;
		Canvas.Layouts = null;
	}

	/// <summary>
	/// Marks the SDK initialized and calls onInitComplete at once, ignoring onHideUnity and
	/// authResponse; the real FB.Init loads the SDK first and calls back later.
	/// </summary>
	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		IsInitialized = true;
		Console.Error.WriteLine("[Facebook] init");
		if (onInitComplete != null) onInitComplete();
	}

	/// <summary>
	/// Logs in at once with any scope and always answers success; the real FB.Login asks the user,
	/// who may refuse.
	/// </summary>
	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		LastLoginScope = scope;
		IsLoggedIn = true;
		Console.Error.WriteLine("[Facebook] login (" + scope + ")");
		if (callback != null) callback(new FBResult("{\"is_logged_in\":true}"));
	}

	public static void Logout()
	{
		IsLoggedIn = false;
		Console.Error.WriteLine("[Facebook] logout");
	}

	/// <summary>
	/// The real FB.Feed opens a share dialog; this stub only records the feed and answers a made-up
	/// post id.
	/// </summary>
	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
	{
		Dictionary<string, string> feed = new Dictionary<string, string>
		{
			{ "toId", toId }, { "link", link }, { "linkName", linkName }, { "linkCaption", linkCaption },
			{ "linkDescription", linkDescription }, { "picture", picture }, { "mediaSource", mediaSource },
			{ "actionName", actionName }, { "actionLink", actionLink }, { "reference", reference },
		};
		if (properties != null)
			foreach (KeyValuePair<string, string[]> p in properties) feed["property." + p.Key] = string.Join(",", p.Value);
		Feeds.Add(feed);
		string postId = "feed_" + Feeds.Count;
		Console.Error.WriteLine("[Facebook] feed " + postId + " link=" + link);
		if (callback != null) callback(new FBResult("{\"post_id\":\"" + postId + "\"}"));
	}

	/// <summary>
	/// Nothing is sent: the real FB.API calls the Graph API, while this stub records the call and
	/// answers a made-up id.
	/// </summary>
	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		FBApiCall call = new FBApiCall { Query = query, Method = method };
		if (formData != null) call.Fields = new Dictionary<string, string>(formData);
		Answer(call, callback);
	}

	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback, WWWForm formData)
	{
		FBApiCall call = new FBApiCall { Query = query, Method = method };
		if (formData != null) ReadForm(formData, call);
		Answer(call, callback);
	}

	static void Answer(FBApiCall call, FacebookDelegate callback)
	{
		ApiCalls.Add(call);
		string text = "{\"id\":\"api_" + ApiCalls.Count + "\"}";
		Console.Error.WriteLine("[Facebook] api " + call.Method + " " + call.Query + " fields=" + string.Join(",", call.Fields.Keys) + " binary=" + string.Join(",", call.BinarySizes.Keys));
		if (callback != null) callback(new FBResult(text));
	}

	// The form's text fields, and the byte size of its binary ones.
	static void ReadForm(WWWForm form, FBApiCall call)
	{
		for (int i = 0; i < form.names.Count; i++)
		{
			if (form.fileNames[i] != null) call.BinarySizes[form.names[i]] = form.values[i].Length;
			else call.Fields[form.names[i]] = Encoding.UTF8.GetString(form.values[i]);
		}
	}

	public static class Canvas
	{
		public static int Width, Height, PreferredFullscreenWidth;
		public static bool Fullscreen;
		public static FBScreen.Layout[] Layouts;

		public static void SetResolution(int width, int height, bool fullscreen, int preferredFullscreenWidth = 0, params FBScreen.Layout[] layoutParams)
		{
			Width = width;
			Height = height;
			Fullscreen = fullscreen;
			PreferredFullscreenWidth = preferredFullscreenWidth;
			Layouts = layoutParams;
			Console.Error.WriteLine("[Facebook] canvas " + width + "x" + height + " " + string.Join<FBScreen.Layout>(", ", layoutParams));
		}
	}
}

public class FBScreen
{
	// One alignment of the canvas: its name and margin (none for the centring ones).
	public class Layout
	{
		public readonly string Name;
		public readonly float? Margin;

		internal Layout(string name, float? margin)
		{
			Name = name;
			Margin = margin;
		}

		public override string ToString() { return Margin.HasValue ? Name + "(" + Margin.Value + ")" : Name; }
	}

	public static Layout Top(float margin) { return new Layout("Top", margin); }
	public static Layout Left(float margin) { return new Layout("Left", margin); }
	public static Layout CenterHorizontal() { return new Layout("CenterHorizontal", null); }
	public static Layout CenterVertical() { return new Layout("CenterVertical", null); }
}
