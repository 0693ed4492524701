// Stand-in for the Facebook SDK for Unity's FB class: a plain sign-in stand-in. Init answers at once; Login,
// AppRequest, Feed and API answer on the next engine frame (the SDK answers after its dialog or request), with
// JSON built from what they were sent. Every call is shown as "facebook: ...".
using System;
using System.Collections.Generic;
using System.Text;
using Facebook;
using UnityEngine;

public static class FB
{
	/// <summary>
	/// Host control: the user id Login signs in.
	/// </summary>
	public static string StandInUserId = "100000000000001";

	private static int count;

	public static bool IsLoggedIn { get; private set; }

	public static string UserId { get; private set; }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
	{
		Host.Show("facebook", "init");
		if (onInitComplete != null) { onInitComplete(); }
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		Host.Show("facebook", "login " + scope);
		StandInFrame.Later(() =>
		{
			IsLoggedIn = true;
			UserId = StandInUserId;
			if (callback != null)
			{
				callback(new FBResult("{\"is_logged_in\":true,\"user_id\":" + Quote(UserId)
					+ ",\"access_token\":" + Quote("standin-token-" + UserId) + "}"));
			}
		});
	}

	public static void Logout()
	{
		Host.Show("facebook", "logout");
		IsLoggedIn = false;
		UserId = null;
	}

	/// <summary>
	/// Answers {"request":"n","to":[...]} with the ids it was sent (none when to is null).
	/// </summary>
	public static void AppRequest(string message, string[] to, object filters, string[] excludeIds,
		int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
		List<string> ids = new List<string>();
		foreach (string id in to ?? new string[0]) { ids.Add(Quote(id)); }
		Host.Show("facebook", "app request " + title + ": " + message + " to [" + string.Join(", ", to ?? new string[0]) + "]");
		Answer(callback, "{\"request\":" + Quote((++count).ToString()) + ",\"to\":[" + string.Join(",", ids) + "]}");
	}

	/// <summary>
	/// Answers {"id":"user_n"}, the id of the new post.
	/// </summary>
	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription,
		string picture, string mediaSource, string actionName, string actionLink, string reference,
		Dictionary<string, string[]> properties, FacebookDelegate callback)
	{
		Host.Show("facebook", "feed " + linkName + ": " + linkDescription + " " + link + " " + picture);
		Answer(callback, "{\"id\":" + Quote(UserId + "_" + (++count)) + "}");
	}

	/// <summary>
	/// Answers {"data":[],"query":"...","method":"...", and each form field}.
	/// </summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData = null)
	{
		StringBuilder json = new StringBuilder("{\"data\":[],\"query\":" + Quote(query) + ",\"method\":" + Quote(method.ToString()));
		string shown = "api " + method + " " + query;
		if (formData != null)
		{
			foreach (string field in Encoding.UTF8.GetString(formData.data).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] pair = field.Split('=');
				json.Append("," + Quote(Uri.UnescapeDataString(pair[0])) + ":" + Quote(Uri.UnescapeDataString(pair[1])));
				shown += " " + Uri.UnescapeDataString(pair[0]) + "=" + Uri.UnescapeDataString(pair[1]);
			}
		}
		json.Append("}");
		Host.Show("facebook", shown);
		Answer(callback, json.ToString());
	}

	private static void Answer(FacebookDelegate callback, string text)
	{
		StandInFrame.Later(() =>
		{
			if (callback != null) { callback(new FBResult(text)); }
		});
	}

	private static string Quote(string s)
	{
		if (s == null) { return "null"; }
		StringBuilder b = new StringBuilder("\"");
		foreach (char c in s)
		{
			if (c == '"' || c == '\\') { b.Append('\\').Append(c); }
			else if (c < ' ') { b.Append("\\u").Append(((int)c).ToString("x4")); }
			else { b.Append(c); }
		}
		return b.Append('"').ToString();
	}

	/// <summary>
	/// A hidden object that runs the queued answers on the next frame.
	/// </summary>
	internal sealed class StandInFrame : MonoBehaviour
	{
		private static StandInFrame instance;
		private readonly List<Action> queue = new List<Action>();

		public static void Later(Action action)
		{
			if (instance == null)
			{
				GameObject go = new GameObject("FB.StandInFrame");
				UnityEngine.Object.DontDestroyOnLoad(go);
				instance = go.AddComponent<StandInFrame>();
			}
			instance.queue.Add(action);
		}

		private void Update()
		{
			Action[] now = queue.ToArray();
			queue.Clear();
			foreach (Action action in now) { action(); }
		}
	}
}
