/*
 * Wraps the Facebook SDK's FB calls in static methods on a Unity singleton component. One shared
 * static status keeps initialization, login, feed and app-request dialogs from being started twice
 * while one is in flight. Each asynchronous SDK call gets a delegate that resets the status, logs
 * the result's text or error, and passes the FBResult on to the caller's callback. When
 * initialization or login finishes with a logged-in user and a non-empty generated id, the user is
 * also registered with the game server through FacebookService.Login. Logout and batch picture
 * fetching run as coroutines on Instance, so the singleton must exist for them.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Cross
{
	// Facebook.
	public class FacebookManager : Singleton<FacebookManager>
	{
		/// <summary>
		/// Seconds LogoutThread waits for FB.IsLoggedIn to turn false, counted by summing frame
		/// deltas, before it logs an error and calls back anyway.
		/// </summary>
		public const float LogoutTimeout = 10;

		// Status.
		public enum Status
		{
			/// <summary>
			/// Idle state, set again by each completion delegate and by LogoutThread.
			/// </summary>
			None,

			Initialize,

			Login,

			Logout,

			Feed,

			Request,
		}

		// Permission.
		public enum Permission
		{
			/// <summary>
			/// GetPermission turns member names into scope text with ToString(), so renaming a
			/// member changes the scope requested.
			/// </summary>
			public_profile,

			user_friends,

			user_likes,

			email,
		}

		// Fields.
		public enum Fields
		{
			/// <summary>
			/// Names become Graph API field names through ToString(), both in GetFriends field
			/// lists and in the picture path. Asking for score or scores sends GetFriends to
			/// GetScores instead.
			/// </summary>
			me,

			id,

			first_name,

			application,

			score,

			picture,

			friends,

			scores,
		}

		// Picture
		public enum PictureType
		{
			/// <summary>
			/// GetPictureUrl sends the member name as the type parameter text.
			/// </summary>
			square,

			small,

			normal,

			large,
		}

		/// <summary>
		/// When this is empty, a finished init or login skips the server-side FacebookService.Login
		/// registration.
		/// </summary>
		public static string GenerateId
		{
			get
			{
				return Utility.GenerateId;
			}
		}

		// Inspector
		[SerializeField]
		private bool initialize;

		/// <summary>
		/// Default scopes used by Login() and Login(Action) through GetPermission. A null or empty
		/// array gives an empty permission string.
		/// </summary>
		[SerializeField]
		private Permission[] permission = new Permission[]{Permission.public_profile, Permission.user_friends};

		/// <summary>
		/// Link URL for the four-argument Feed overload, read through AppUrl.
		/// </summary>
		[SerializeField]
		private string appUrl = string.Empty;

		// Event handler.
		private static List<Action> initComplete;

		private static List<Action<FBResult>> loginComplete;

		private static List<Action> logoutComplete;

		// Initialized.
		private static bool initialized = false;

		/// <summary>
		/// Set to true only inside the FB.Init completion delegate, and never reset in this class.
		/// Login does nothing while it is false.
		/// </summary>
		public static bool Initialized
		{
			get
			{
				return initialized;
			}
		}

		// Current status.
		private static Status status;

		/// <summary>
		/// There is one static value for all operations, and each operation checks only for its own
		/// value. For example, Feed refuses while status is Feed but still runs while a Request is
		/// pending, and the later call overwrites the value.
		/// </summary>
		public static Status CurrentStatus
		{
			get
			{
				return status;
			}
		}

		// Current appUrl.
		public static string AppUrl
		{
			get
			{
				// Falls back to an empty link while no singleton instance exists.
				if (Instance == null)
				{
					return string.Empty;
				}

				return Instance.appUrl;
			}
		}

		// Get permission string.
		private static string GetPermission()
		{
			if (Instance == null
				|| Instance.permission == null
				|| Instance.permission.Length <= 0)
			{
				return string.Empty;
			}
			
			// Joins the names with commas, so {public_profile, user_friends} gives
			// "public_profile,user_friends". A single entry returns early with no comma.
			string permission = Instance.permission[0].ToString();
			if (Instance.permission.Length == 1)
			{
				return permission;
			}
			
			for (int i = 1, imax = Instance.permission.Length; i < imax; i++)
			{
				permission += ("," + Instance.permission[i].ToString());
			}
			
			return permission;
		}

		// Awake.
		protected void Awake()
		{
			// If the base singleton Awake returns true, this component stops here and does not
			// initialize.
			if (base.Awake())
			{
				return;
			}

			if (this.initialize)
			{
				// Cleared before calling Initialize, so the inspector flag starts at most one
				// automatic initialization.
				this.initialize = false;
				
				Initialize(null);
			}
		}

		// Initialize.
		public void Initialize(Action result)
		{
			// Ignored once initialized or while an FB.Init is outstanding; in that case the
			// callback passed in is never invoked.
			if (initialized
				|| status == Status.Initialize)
			{
				return;
			}
			
			// Set before FB.Init, so a second call made before the delegate runs is rejected.
			status = Status.Initialize;
			
			Facebook.InitDelegate initDelegate = delegate
			{
				// Status is reset and initialized is set before the caller's callback runs, so
				// that callback can already call Login.
				status = Status.None;
				initialized = true;

				Debug.Log("FacebookManager.Initialize.Complete");

				if (result != null)
				{
					result();
				}

				// A session the SDK restored is reported to the server the same way as one from an
				// interactive login.
				if (FB.IsLoggedIn
					&& !string.IsNullOrEmpty(GenerateId))
				{
					FacebookService.Login(GenerateId, FB.UserId, null, null, null);
				}
			};
			
			FB.Init(initDelegate, OnHideUnity);
		}

		// Initialize callback OnHideUnity.
		private static void OnHideUnity(bool shown)
		{
			// Only logs; the shown flag is not acted on.
			Debug.Log("OnHideUnity");
		}

		// Login.
		public static void Login()
		{
			Login(null);
		}

		/// <summary>
		/// Uses the inspector scopes, and an empty scope string when no instance exists.
		/// </summary>
		public static void Login(Action<FBResult> result)
		{
			Login(GetPermission(), result);
		}

		public static void Login(string permission, Action<FBResult> result)
		{
			// Returns without calling result before Initialize has finished, when already logged
			// in, or while a login dialog is pending.
			if (!initialized
				|| FB.IsLoggedIn
				|| status == Status.Login)
			{
				return;
			}

			Facebook.FacebookDelegate fbdelegate = delegate(FBResult fbr)
			{
				Debug.Log("FacebookManager.LoginCallback");
				
				// Reset first, so the caller's callback may start another Login.
				status = Status.None;
				
				if (fbr != null)
				{
					if (!string.IsNullOrEmpty(fbr.Text))
					{
						Debug.Log("FacebookManager.LoginCallback.Text : " + fbr.Text);
					}
					
					if (!string.IsNullOrEmpty(fbr.Error))
					{
						Debug.Log("FacebookManager.LoginCallback.Error : " + fbr.Error);
					}
				}

				if (result != null)
				{
					result(fbr);
				}

				if (FB.IsLoggedIn
					&& !string.IsNullOrEmpty(GenerateId))
				{
					FacebookService.Login(GenerateId, FB.UserId, null, null, null);
				}
			};
			
			// Set before FB.Login, so calls made before the delegate runs are blocked.
			status = Status.Login;

			FB.Login(permission, fbdelegate);
		}

		// Logout.
		public static void Logout()
		{
			Logout(null);
		}

		public static void Logout(Action result)
		{
			// A logged-in session needs Instance to host the polling coroutine. Without it the
			// method logs an error and never calls result.
			if (FB.IsLoggedIn
				&& Instance == null)
			{
				Debug.LogError("Logout failured");
				
				return;
			}

			// Already logged out: the callback runs at once and status is left as it is.
			if (!FB.IsLoggedIn)
			{
				if (result != null)
				{
					result();
					
					Debug.Log("FacebookManager.LogoutCallback");
				}

				return;
			}

			// No callback reports completion; LogoutThread polls FB.IsLoggedIn instead.
			FB.Logout();

			Instance.StartCoroutine(LogoutThread(result));
		}

		private static IEnumerator LogoutThread(Action callback)
		{
			// Adds Time.deltaTime once per frame. At 60 fps the 10-second timeout is reached after
			// about 600 frames.
			float time = 0;
			while (true)
			{
				if (!FB.IsLoggedIn)
				{
					break;
				}

				if (time >= LogoutTimeout)
				{
					Debug.LogError("Logout failured");

					break;
				}
				
				time += Time.deltaTime;
				
				yield return null;
			}
			
			// Status and the callback are handled the same way whether logout succeeded or timed
			// out. Callers can check FB.IsLoggedIn to tell the two apart.
			status = Status.None;
			
			if (callback != null)
			{
				Debug.Log("FacebookManager.LogoutCallback");
				callback();
			}
		}

		/// <summary>
		/// Does nothing without a login. While another request dialog is pending, it calls back
		/// with null instead.
		/// </summary>
		public static void AppRequest(string title, string message, Action<FBResult> callback, params string[] friendId)
		{
			if (!FB.IsLoggedIn)
			{
				return;
			}

			Facebook.FacebookDelegate fbdelegate = delegate(FBResult fbr)
			{
				status = Status.None;
				
				Debug.Log("FacebookManager.AppRequestCallback");
				
				if (fbr != null)
				{
					if (!string.IsNullOrEmpty(fbr.Text))
					{
						Debug.Log("FacebookManager.AppRequestCallback.Text : " + fbr.Text);
					}
					
					if (!string.IsNullOrEmpty(fbr.Error))
					{
						Debug.Log("FacebookManager.AppRequestCallback.Error : " + fbr.Error);
					}
				}
				
				if (callback != null)
				{
					callback(fbr);
				}
			};

			// An empty id array becomes null, so it takes the no-recipient branch below.
			if (friendId != null && friendId.Length <= 0)
			{
				friendId = null;
			}

			if (status == Status.Request)
			{
				if (callback != null)
				{
					callback(null);
				}
				
				return;
			}

			if (friendId == null || friendId.Length <= 0)
			{
				// Without ids, the recipients and the max count are left null. With ids, the
				// recipients are fixed and the max count equals their number, so three ids give a
				// limit of 3.
				FB.AppRequest(message, null, null, null, null, null, title, fbdelegate);
			}
			else
			{
				FB.AppRequest(message, friendId, null, null, friendId.Length, null, title, fbdelegate);
			}
			
			status = Status.Request;
		}

		// Feed.
		public static void Feed(string linkName, string linkDescription, string imageUrl, Action<FBResult> callback)
		{
			// Links to the inspector appUrl, which is empty if no instance exists.
			Feed(linkName, linkDescription, AppUrl, imageUrl, callback);
		}

		public static void Feed(string linkName, string linkDescription, string linkUrl, string imageUrl, Action<FBResult> callback)
		{
			if (!FB.IsLoggedIn)
			{
				return;
			}
			
			Facebook.FacebookDelegate fbdelegate = delegate(FBResult fbr)
			{
				status = Status.None;
				
				Debug.Log("FacebookManager.FeedCallback");
				
				if (fbr != null)
				{
					if (!string.IsNullOrEmpty(fbr.Text))
					{
						Debug.Log("FacebookManager.FeedCallback.Text : " + fbr.Text);
					}
					
					if (!string.IsNullOrEmpty(fbr.Error))
					{
						Debug.Log("FacebookManager.FeedCallback.Error : " + fbr.Error);
					}
				}
				
				if (callback != null)
				{
					callback(fbr);
				}
			};
			
			// A second Feed while one is open answers null at once instead of opening another
			// dialog.
			if (status == Status.Feed)
			{
				if (callback != null)
				{
					callback(null);
				}
				
				return;
			}

			// Only the link, link name, link description and picture are filled. The other string
			// arguments are empty and the last data argument is null.
			FB.Feed(string.Empty, linkUrl, linkName, string.Empty, linkDescription, imageUrl, string.Empty, string.Empty, string.Empty, string.Empty, null, fbdelegate);
			
			status = Status.Feed;
		}

		/// <summary>
		/// Logs the URL and any name/value pairs from post, then the error or, if there is none,
		/// the text.
		/// </summary>
		private static void FacebookDebug(string url, FBResult result, params string[] post)
		{
			Debug.Log("Url : " + url);

			// Reads items as key, value pairs and skips odd-length arrays. Four items log two
			// lines, at i = 0 and i = 2.
			if (post != null && post.Length > 0 && post.Length % 2 == 0)
			{
				for (int i = 0, imax = post.Length - 1; i < imax; i += 2)
				{
					Debug.Log(post[i] + " : " + post[i + 1]);
				}
			}

			if (result == null)
			{
				Debug.Log("FBResult null");
			}
			else
			{
				if (!string.IsNullOrEmpty(result.Error))
				{
					Debug.Log("FBResult error : " + result.Error);
				}
				else if (!string.IsNullOrEmpty(result.Text))
				{
					Debug.Log("FBResult text : " + result.Text);
				}
			}
		}

		/// <summary>
		/// Returns null unless post holds a non-zero, even number of items. Otherwise it returns a
		/// form with one field per pair, so {"score","120"} adds score=120.
		/// </summary>
		private static WWWForm GetForm(params string[] post)
		{
			WWWForm form = null;

			if (post != null && post.Length > 0 && post.Length % 2 == 0)
			{
				form = new WWWForm();
				
				for (int i = 0, imax = post.Length - 1; i < imax; i += 2)
				{
					form.AddField(post[i], post[i + 1]);
				}
			}

			return form;
		}


		// Get friends.
		public static void GetFriends(int limit, Action<FBResult> result, params Fields[] fields)
		{
			if (!FB.IsLoggedIn)
			{
				return;
			}
			
			string field = string.Empty;
			bool useScore = false;

			if (fields == null || fields.Length <= 0)
			{
				field = Fields.id.ToString();
			}
			else
			{
				// Drops duplicates and keeps first-seen order, so {id, first_name, id} becomes
				// {id, first_name}.
				if (fields.Length >= 2)
				{
					List<Fields> distinctFields = new List<Fields>();
					for (int i = 0, imax = fields.Length; i < imax; i++)
					{
						bool add = true;
						for (int j = 0, jmax = distinctFields.Count; j < jmax; j++)
						{
							if (distinctFields[j] == fields[i])
							{
								add = false;

								break;
							}
						}

						if (add)
						{
							distinctFields.Add(fields[i]);
						}
					}

					fields = distinctFields.ToArray();
				}

				for (int i = 0, imax = fields.Length; i < imax; i++)
				{
					// Any score field sends the whole request to GetScores, which ignores the
					// other fields and the URL built below.
					if (fields[i] == Fields.scores
						|| fields[i] == Fields.score)
					{
						useScore = true;
					}

					if (string.IsNullOrEmpty(field))
					{
						field = fields[i].ToString();
					}
					else
					{
						field += ("," + fields[i].ToString());
					}
				}
			}

			// With limit 10 and fields {id, first_name}, this gives
			// /me?fields=friends.limit(10).fields(id,first_name).
			string url = "/me?fields=" + Fields.friends.ToString() + ".limit(" + limit + ").fields" + "(" + field + ")";

			// Score
			if (useScore)
			{
				GetScores(limit, result);

				return;
			}

			Facebook.FacebookDelegate fbdelegate = delegate(FBResult fbr)
			{
				FacebookDebug(url, fbr);

				if (result != null)
				{
					result(fbr);
				}
			};

			FB.API(url, Facebook.HttpMethod.GET, fbdelegate);
		}

		// Get friends scores.
		public static void GetScores(int limit, Action<FBResult> result)
		{
			if (!FB.IsLoggedIn)
			{
				return;
			}

			// A limit of zero or less returns without calling result.
			if (limit <= 0)
			{
				return;
			}
			
			// With limit 5, this gives /app/scores?fields=score,user.limit(5).
			string url = "/app" + "/" + "scores" + "?fields=score,user" + ".limit(" + limit + ")";

			Facebook.FacebookDelegate fbdelegate = delegate(FBResult fbr)
			{
				FacebookDebug(url, fbr);

				if (result != null)
				{
					result(fbr);
				}
			};

			FB.API(url, Facebook.HttpMethod.GET, fbdelegate);
		}

		// Post score.
		public static void PostScore(int score, Action<FBResult> result)
		{

			if (!FB.IsLoggedIn)
			{
				return;
			}

			// Posts to the current user's scores edge as a form with the single field score.
			string url = "/me/scores";

			string[] post = new string[]{Fields.score.ToString(), score.ToString()};

			Facebook.FacebookDelegate fbdelegate = delegate(FBResult fbr)
			{
				Debug.Log("PostScore callback");
				Debug.Log(fbr.Error);
				FBResultCustom.Deserialize(fbr);
				
				if (result != null)
				{
					result(fbr);
				}
			};

			Debug.Log("Url : " + url);

			// Logs the pairs here because this delegate does not call FacebookDebug.
			if (post != null && post.Length % 2 == 0)
			{
				for (int i = 0, imax = post.Length - 1; i < imax; i += 2)
				{
					Debug.Log(post[i] + " : " + post[i + 1]);
				}
			}
			
			// post always holds two items here, so GetForm returns a form.
			WWWForm form = GetForm(post);
			
			FB.API(url, Facebook.HttpMethod.POST, fbdelegate, form);
		}

		/// <summary>
		/// Hands the requested id back with the result, so callers can match replies to ids.
		/// </summary>
		public static void GetPicture(string facebookId, PictureType type, Action<string, FBResult> result)
		{
			if (!FB.IsLoggedIn)
			{
				return;
			}

			string url = GetPictureUrl(facebookId, type);

			Facebook.FacebookDelegate fbdelegate = delegate(FBResult fbr)
			{
				FacebookDebug(url, fbr);
				
				if (result != null)
				{
					result(facebookId, fbr);
				}
			};
			
			FB.API(url, Facebook.HttpMethod.GET, fbdelegate);
		}

		// Get picture.
		public static void GetPicture(PictureType type, Action<string, FBResult> result, params string[] facebookId)
		{
			if (!FB.IsLoggedIn)
			{
				return;
			}

			// Answers once, with an empty id and a null result, when the list is empty or no
			// instance can run the coroutine.
			if (Instance == null
				|| facebookId == null
				|| facebookId.Length <= 0)
			{
				if (result != null)
				{
					result(string.Empty, null);
				}

				return;
			}
			
			// The coroutine fetches the ids one after another, not all at once.
			Instance.StartCoroutine(GetPictureThread(type, result, facebookId));
		}

		// Get picture CoRoutine.
		private static IEnumerator GetPictureThread(PictureType type, Action<string, FBResult> result, params string[] facebookId)
		{
			// A null or empty id is reported with an empty id and a null result, then skipped
			// without a request.
			int iMax = facebookId.Length;
			for (int i = 0; i < iMax; i++)
			{
				if (string.IsNullOrEmpty(facebookId[i]))
				{
					if (result != null)
					{
						result(string.Empty, null);
					}

					continue;
				}

				// The delegate captures pending and clears it when the reply arrives, which
				// releases the frame-by-frame wait below.
				bool pending = true;

				System.Action<string, FBResult> onPicture = delegate(string id, FBResult fbr)
				{
					if (result != null)
					{
						result(id, fbr);
					}

					pending = false;
				};

				GetPicture(facebookId[i], type, onPicture);

				// GetPicture answers nothing once logged out, so the wait ends there too.
				while (pending && FB.IsLoggedIn)
				{
					yield return null;
				}
			}
		}

		// Get picture URL.
		public static string GetPictureUrl(string facebookId)
		{
			// Defaults to the normal picture type.
			return GetPictureUrl(facebookId, null, null, PictureType.normal);
		}

		public static string GetPictureUrl(string facebookId, PictureType pictureType)
		{
			return GetPictureUrl(facebookId, null, null, pictureType);
		}

		public static string GetPictureUrl(string facebookId, int? width, int? height, PictureType type)
		{
			return GetPictureUrl(facebookId, width, height, type.ToString());
		}

		/// <summary>
		/// Builds /{id}/picture plus the width, height and type that are set. If none is set, the
		/// bare path comes back. For example, id 123 with type large gives
		/// /123/picture?g&amp;type=large.
		/// </summary>
		public static string GetPictureUrl(string facebookId, int? width, int? height, string type)
		{
			string url = "/" + facebookId + "/" + Fields.picture.ToString();
			string para = string.Empty;

			if (width != null)
			{
				para += ("&width=" + width);
			}
			
			if (height != null)
			{
				para += ("&height=" + height);
			}
			
			if (!string.IsNullOrEmpty(type))
			{
				para += ("&type=" + type);
			}

			if (!string.IsNullOrEmpty(para))
			{
				url += ("?" + "g" + para);
			}

			return url;
		}
	}
}
