// Stand-in for Prime31's Twitter plug-in (TwitterManager events, TwitterCombo calls, P31RestKit's JSON reply): sign-in succeeds at once; requests are recorded and answered with a set reply, nothing is sent.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace P31RestKit
{
	// A reply as the plug-in's JSON parser gives it: a dictionary of values, written back as JSON by ToString.
	public class JsonReply : Dictionary<string, object>
	{
		public JsonReply() { }
		public JsonReply(IDictionary<string, object> values) : base(values) { }

		public override string ToString() { return LitJson.JsonMapper.ToJson(this); }
	}

	// A reply that is a JSON array, such as a timeline.
	public class JsonList : List<object>
	{
		public JsonList(IEnumerable<object> values) : base(values) { }

		public override string ToString() { return LitJson.JsonMapper.ToJson(this); }
	}
}

public class TwitterManager : MonoBehaviour
{
	public static event Action<string> loginSucceededEvent;
	public static event Action<string> loginFailedEvent;
	public static event Action<object> requestDidFinishEvent;
	public static event Action<string> requestDidFailEvent;
	public static event Action<bool> tweetSheetCompletedEvent;

	internal static void RaiseLoginSucceeded(string username) { if (loginSucceededEvent != null) loginSucceededEvent(username); }
	internal static void RaiseLoginFailed(string error) { if (loginFailedEvent != null) loginFailedEvent(error); }
	internal static void RaiseRequestDidFinish(object result) { if (requestDidFinishEvent != null) requestDidFinishEvent(result); }
}

// One performRequest as asked.
public class TwitterRequest
{
	public string Method;
	public string Path;
	public Dictionary<string, string> Parameters;
}

public static class TwitterCombo
{
	public static string ConsumerKey;
	public static string UserName = "stand-in user";
	public static readonly List<TwitterRequest> Requests = new List<TwitterRequest>();
	// Set by tests: the next request's reply (as parsed JSON: a dictionary, or a list for an array), used once.
	public static object NextReply;

	static bool s_loggedIn;

	// Stand-in only: logged out, not initialised, nothing recorded.
	public static void Reset()
	{
		ConsumerKey = null;
		s_loggedIn = false;
		Requests.Clear();
		NextReply = null;
	}

	public static void init(string consumerKey, string consumerSecret)
	{
		ConsumerKey = consumerKey;
	}

	public static bool isLoggedIn() { return s_loggedIn; }

	public static void showLoginDialog()
	{
		if (ConsumerKey == null)
		{
			TwitterManager.RaiseLoginFailed("init was not called");
			return;
		}
		s_loggedIn = true;
		Console.Error.WriteLine("[Twitter] login " + UserName);
		TwitterManager.RaiseLoginSucceeded(UserName);
	}

	public static void logout()
	{
		s_loggedIn = false;
		Console.Error.WriteLine("[Twitter] logout");
	}

	// Default reply: the plain success shape, echoing the parameters ("status" as the tweet's "text").
	public static void performRequest(string methodType, string path, Dictionary<string, string> parameters)
	{
		Requests.Add(new TwitterRequest { Method = methodType, Path = path, Parameters = parameters != null ? new Dictionary<string, string>(parameters) : new Dictionary<string, string>() });
		Console.Error.WriteLine("[Twitter] " + methodType + " " + path);
		Dictionary<string, object> reply = NextReply as Dictionary<string, object>;
		List<object> list = NextReply as List<object>;
		NextReply = null;
		if (list != null)
		{
			TwitterManager.RaiseRequestDidFinish(new P31RestKit.JsonList(list));
			return;
		}
		P31RestKit.JsonReply result = reply != null ? new P31RestKit.JsonReply(reply) : new P31RestKit.JsonReply();
		if (reply == null && parameters != null)
			foreach (KeyValuePair<string, string> p in parameters) result[p.Key == "status" ? "text" : p.Key] = p.Value;
		TwitterManager.RaiseRequestDidFinish(result);
	}
}
