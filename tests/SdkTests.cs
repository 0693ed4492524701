/*
 * Exercises the Facebook, ad, Android, Twitter, database, asset-list and single-instance code by
 * loading scenes and stepping Host frames. Each test then checks the text lines Host collects in
 * Shown and AndroidCalls, or the requests logged by TestServer.Server. The constructor resets Host
 * and clears the static fields the managers keep, then registers the scenes, so each test starts
 * from a cold app. The ad tests swap the shared test server for one built by WithMain, so that
 * main data can be chosen, and restart the shared server afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Community.CsharpSqlite;
using Cross;
using Cross.Android;
using Cross.SQLite;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using static TestSetup;

/// <summary>
/// Facebook, ads, the Android bridges, Twitter, the database manager, asset lists and
/// one-of-a-kind objects, through the Cross objects the example's scenes hold (example/CrossObjects.cs:
/// a Japanese Android device, Twitter installed).
/// </summary>
public class SdkTests : IDisposable
{
	/// <summary>
	/// Prefix of every native dialog call recorded in AndroidCalls. The assertions append the
	/// comma-separated arguments: icon, title and message, then text, target object, method and
	/// parameter for each of the left, center and right buttons, and a final packed field.
	/// </summary>
	private const string Dialog = "com.obveza.utility.Dialog.show(";

	public SdkTests()
	{
		Host.Reset();
		Host.Output = null;
		// Done before the statics are cleared, so a login left by an earlier test cannot leak into
		// the fresh state.
		FB.Logout();
		// A fresh start of the app: the static state these classes keep beyond the engine's objects.
		Fresh(typeof(FacebookManager), "initialized", "status");
		// Each named field goes back to its type's default, so ad rate, pending callback, last
		// result and timer start over.
		Fresh(typeof(UnityAdsManager), "rate", "onShow", "showResult", "time");
		Scenes.Register();
	}

	public void Dispose()
	{
		FB.Logout();
	}

	#region helpers

	/// <summary>
	/// Sets each named private static field to its default: a new zero value from
	/// Activator.CreateInstance for value types, null for reference types. A misspelled name makes
	/// GetField return null, and the SetValue call then throws.
	/// </summary>
	private static void Fresh(Type type, params string[] fields)
	{
		foreach (string field in fields)
		{
			FieldInfo info = type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic);
			info.SetValue(null, info.FieldType.IsValueType ? Activator.CreateInstance(info.FieldType) : null);
		}
	}

	/// <summary>
	/// A press takes two frames, one with the key down and one with it up. Code that polls once per
	/// frame sees the press exactly once, and a following Key call counts as a new press.
	/// </summary>
	private static void Key(KeyCode key)
	{
		Host.SetKey(key, true);
		Host.Step();
		Host.SetKey(key, false);
		Host.Step();
	}

	/// <summary>
	/// Requests may grow while the test reads it, so it is read under a lock on the list. Matching
	/// by suffix ignores whatever the log line holds before the path.
	/// </summary>
	private static bool Requested(string line)
	{
		lock (TestServer.Server.Requests)
		{
			return TestServer.Server.Requests.Any(l => l.EndsWith(line));
		}
	}

	/// <summary>
	/// Counts lines by prefix, so "ad:" counts every ad line whatever follows it.
	/// </summary>
	private static int Count(List<string> lines, string start)
	{
		return lines.Count(l => l.StartsWith(start));
	}

	/// <summary>Runs with a server whose main data row 1 holds int01 and int02 (null: no server at all).</summary>
	private static void WithMain(int? int01, int int02, Action run)
	{
		string data = Path.Combine(Host.PersistentDataPath, "data.json");
		// For WithMain(1, 100) this writes a single main row {"id":1,"int01":1,"int02":100}. A
		// null int01 still writes 0, but the server is then never started.
		File.WriteAllText(data, "{\"serverTime\":\"now\",\"dialogs\":[],\"main\":[{\"id\":1,\"int01\":" + (int01 ?? 0) + ",\"int02\":" + int02 + "}]}");
		// The replacement server binds the same port, so the shared one has to release it first.
		TestServer.Server.Stop();
		using (var server = new GameServer.Server(TestServer.Server.Port, data) { Output = null })
		{
			try
			{
				// With no server listening, the game's main data request fails, which is the case
				// the time-limit test needs.
				if (int01 != null) { server.Start(); }
				run();
			}
			finally
			{
				// Runs even when an assertion inside run throws, so later tests always get the
				// shared server back on its port.
				server.Stop();
				TestServer.Server.Start();
			}
		}
	}

	/// <summary>Waits until the scene's ad manager has had its main data answer (or its failure).</summary>
	private static void MainDataAnswered()
	{
		bool done = false;
		// The third argument is the finally callback, which runs whether the load succeeds or
		// fails. The extra 0.2 s lets the scene's own earlier request be handled as well.
		Service.LoadMain(null, null, jo => done = true);
		Until(() => done);
		Host.Run(0.2f);
	}

	#endregion

	#region Facebook

	[Fact]
	public void FacebookInitLoginReachesTheServerAndLogoutWaits()
	{
		Load("Map");
		Assert.True(FacebookManager.Initialized);
		Assert.Contains("facebook: init", Host.Shown);

		string generateId = "fb-" + Guid.NewGuid().ToString("N");
		// A fresh id per run means the Requested check below cannot match a login request left by
		// another test.
		Utility.GenerateId = generateId;
		FacebookResult login = null;
		FacebookManager.Login(r => login = r.Deserialize());
		Host.Step();
		Assert.True(login.is_logged_in);
		Assert.Equal(FB.StandInUserId, login.user_id);
		// The login callback fires after one frame, while the server request arrives later, so it
		// is polled with Until.
		Until(() => Requested("/rest/facebook/login generate_id=" + generateId + " user_facebook_id=" + FB.StandInUserId));

		bool loggedOut = false;
		FacebookManager.Logout(() => loggedOut = true);
		Host.Step();
		Assert.True(loggedOut);
		Assert.False(FB.IsLoggedIn);
	}

	[Fact]
	public void FacebookButtonsFollowTheLoginStateAndPostInTheDeviceLanguage()
	{
		Load("Map");
		GameObject notice = GameObject.Find("FacebookLoginNotice");
		GameObject loginButton = GameObject.Find("FacebookLoginButton");
		Text logoutText = GameObject.Find("FacebookLogoutText").GetComponent<Text>();
		Host.Step();
		Assert.True(notice.activeSelf);
		Assert.False(logoutText.enabled);

		// Logging in hides both the notice and the login button and turns on the logout text, one
		// frame after the click.
		Click("FacebookLoginButton");
		Host.Step();
		Assert.False(notice.activeSelf);
		Assert.False(loginButton.activeSelf);
		Assert.True(logoutText.enabled);

		Click("FacebookFeedButton");
		// The device answers a Japanese country code by default, so the feed text is Japanese.
		// After getCountryCode answers "us", the next click posts the English text, since the
		// country is read again on each click.
		Assert.Contains("facebook: feed ステージクリア: ステージをクリアしました！ https://example.com/ https://example.com/feed.png", Host.Shown);
		Host.SetAndroidAnswer(Scenes.UserDataClass, "getCountryCode", "us");
		Click("FacebookFeedButton");
		Assert.Contains("facebook: feed Stage clear: I cleared a stage! https://example.com/ https://example.com/feed.png", Host.Shown);

		FBResult request = null;
		// The static CallbackEvent receives the request result. With no friend ids passed, its to
		// list is empty.
		FacebookAppRequestButton.CallbackEvent = r => request = r;
		Click("FacebookAppRequestButton");
		Assert.Contains("facebook: app request Invite: Come and play with me! to []", Host.Shown);
		Assert.Empty(request.Deserialize().to);
		FacebookResult friends = null;
		// Friend ids passed after the callback come back in the result's to list in the same
		// order.
		FacebookManager.AppRequest("Invite", "Hi", r => friends = r.Deserialize(), "11", "12");
		Host.Step();
		Assert.Equal(new[] { "11", "12" }, friends.to);

		Click("FacebookLoginLogoutButton");
		Host.Step();
		Assert.False(FB.IsLoggedIn);
		Assert.False(logoutText.enabled);
	}

	[Fact]
	public void FacebookScorePostAndPictures()
	{
		Load("Map");
		FacebookManager.Login();
		Host.Step();

		FBResult posted = null;
		FacebookManager.PostScore(123, r => posted = r);
		Host.Step();
		Assert.Contains("facebook: api POST /me/scores score=123", Host.Shown);
		Assert.NotNull(posted);

		var pictures = new List<string>();
		// Ids "1", "" and "2" give callbacks in id order. The empty id is answered with a null
		// result and no request, and the 0.3 s run lets the other two requests answer.
		FacebookManager.GetPicture(FacebookManager.PictureType.large, (id, r) => pictures.Add(id + (r == null ? " none" : " got")), "1", "", "2");
		Host.Run(0.3f);
		Assert.Equal(new[] { "1 got", " none", "2 got" }, pictures);
		Assert.Contains("facebook: api GET /2/picture?g&type=large", Host.Shown);
		// The URL is /{id}/picture?g, then width and height when given, then type.
		Assert.Equal("/7/picture?g&width=50&height=60&type=square", FacebookManager.GetPictureUrl("7", 50, 60, FacebookManager.PictureType.square));
	}

	[Fact]
	public void FriendFieldsAreJoinedOnceAndAScoreFieldAsksForScores()
	{
		Load("Map");
		FacebookManager.Login();
		Host.Step();

		var answers = new List<FBResult>();
		// The repeated id field appears only once in the query, and the limit goes into
		// friends.limit(n).
		FacebookManager.GetFriends(10, answers.Add, FacebookManager.Fields.id, FacebookManager.Fields.first_name, FacebookManager.Fields.id);
		// Asking for score switches the request to /app/scores, which takes score,user and the
		// limit.
		FacebookManager.GetFriends(5, answers.Add, FacebookManager.Fields.id, FacebookManager.Fields.score);
		Host.Step();
		Assert.Contains("facebook: api GET /me?fields=friends.limit(10).fields(id,first_name)", Host.Shown);
		Assert.Contains("facebook: api GET /app/scores?fields=score,user.limit(5)", Host.Shown);
		Assert.Equal(2, answers.Count);
	}

	[Fact]
	public void LoginAsksForThePermissionsJoinedWithCommas()
	{
		Load("Map");
		FacebookManager manager = UnityEngine.Object.FindObjectOfType<FacebookManager>();
		// Scenes.Set writes the manager's private permission array. Login joins it with commas,
		// keeping its order.
		Scenes.Set(manager, "permission", new[] { FacebookManager.Permission.email });
		FacebookManager.Login();
		Host.Step();
		FacebookManager.Logout();
		Scenes.Set(manager, "permission", new[] { FacebookManager.Permission.public_profile, FacebookManager.Permission.user_friends, FacebookManager.Permission.email });
		FacebookManager.Login();
		Host.Step();
		Assert.Contains("facebook: login email", Host.Shown);
		Assert.Contains("facebook: login public_profile,user_friends,email", Host.Shown);
	}

	[Fact]
	public void EachResultDeserializesItsOwnTextAndBadJsonToNull()
	{
		var first = new FBResult("{\"user_id\":\"1\"}");
		// A static Deserialize of other text in between does not change what the first result
		// gives back.
		Assert.Equal("1", first.Deserialize().user_id);
		Assert.Equal("2", FBResultCustom.Deserialize("{\"user_id\":\"2\"}").user_id);
		Assert.Equal("1", first.Deserialize().user_id);
		// Truncated JSON deserializes to null rather than throwing.
		Assert.Null(FBResultCustom.Deserialize(new FBResult("{\"is_logged_in\":")));
	}

	#endregion

	#region Ads

	[Fact]
	public void AdsAtTheMainDataRateShowOneAndAnswerItsResult()
	{
		// int01 1 turns ads on and int02 100 is the main data value they run at, so the ad service
		// initializes.
		WithMain(1, 100, () =>
		{
			Load("Map");
			Until(() => Advertisement.isInitialized);
			ShowResult? result = null;
			UnityAdsManager.Show(r => result = r);
			// The direct Show and the button each show one ad, giving two ad lines and two
			// Finished logs.
			Click("UnityAdsButton");
			Assert.Equal(ShowResult.Finished, result);
			Assert.Equal(2, Count(Host.Shown, "ad: default zone"));
			Assert.Equal(2, Count(Host.Shown, "log: ResultCallback : Finished"));
		});
	}

	/// <summary>
	/// Either a zero int01 or a zero int02 leaves ads off.
	/// </summary>
	[Theory]
	[InlineData(0, 100)]
	[InlineData(1, 0)]
	public void AdsStayOffUnlessInt01IsSetAndInt02Positive(int int01, int int02)
	{
		WithMain(int01, int02, () =>
		{
			Load("Map");
			MainDataAnswered();
			ShowResult? result = null;
			UnityAdsManager.Show(r => result = r);
			Assert.False(Advertisement.isInitialized);
			// With ads off, Show answers Finished at once without showing anything.
			Assert.Equal(ShowResult.Finished, result);
			Assert.Equal(0, Count(Host.Shown, "ad:"));
		});
	}

	[Fact]
	public void ShowGivesUpWithFailedAfterTheTimeLimit()
	{
		WithMain(null, 0, () =>
		{
			Load("Map");
			MainDataAnswered();
			// The rate an earlier main data set; the ad service is not ready.
			typeof(UnityAdsManager).GetField("rate", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 100);
			ShowResult? result = null;
			UnityAdsManager.Show(r => result = r);
			// The result is still null at 2.9 s and Failed by 3.1 s, so the time limit falls
			// between them.
			Host.Run(2.9f);
			Assert.Null(result);
			Host.Run(0.2f);
			Assert.Equal(ShowResult.Failed, result);
			Assert.Equal(0, Count(Host.Shown, "ad: default zone"));
		});
	}

	#endregion

	#region Android

	[Fact]
	public void BackKeyOpensTheQuitDialogInTheDeviceLanguage()
	{
		Load("Map");
		Key(KeyCode.Escape);
		// The left button carries はい and Positive, the center slot is empty, and the right button
		// carries いいえ and Negative. Both buttons target AndroidButtonDialogQuit.
		Assert.Contains(Dialog + "17301543, 確認, アプリを終了しますか？, はい, AndroidButtonDialogQuit, Positive, , , , , , いいえ, AndroidButtonDialogQuit, Negative, , )", Host.AndroidCalls);
		// Sends the button's method to the named object, as the native side does. Only Positive
		// quits.
		Host.UnitySendMessage("AndroidButtonDialogQuit", "Negative", string.Empty);
		Assert.DoesNotContain("quit: Application.Quit()", Host.Shown);
		Host.UnitySendMessage("AndroidButtonDialogQuit", "Positive", string.Empty);
		Assert.Contains("quit: Application.Quit()", Host.Shown);

		// The back key is taken at most once a second, so a second must pass before the next press
		// counts.
		Host.Run(1);
		// The uppercase code "US" also switches the dialog to English.
		Host.SetAndroidAnswer(Scenes.UserDataClass, "getCountryCode", "US");
		Key(KeyCode.Escape);
		Assert.Contains(Dialog + "17301543, Check, App Exit?, Yes, AndroidButtonDialogQuit, Positive, , , , , , No, AndroidButtonDialogQuit, Negative, , )", Host.AndroidCalls);
	}

	[Fact]
	public void MenuKeyOpensTheMenuAndFinishQuits()
	{
		Load("Map");
		Key(KeyCode.Menu);
		// Menu items are packed column by column: texts, icons, targets, methods and parameters.
		// Each column joins one value per item with underscores and leaves missing values empty.
		// Here the items are Tweet, with no icon, and Quit.
		Assert.Contains("com.obveza.utility.MenuActivity.Show(Tweet_Quit, _17301543, TweetButton_Managers, OnClick_Finish, _)", Host.AndroidCalls);
		Host.UnitySendMessage("Managers", "Finish", string.Empty);
		Assert.Contains("quit: Application.Quit()", Host.Shown);
	}

	[Fact]
	public void TheBackKeyCountsOnAndroidOnlyAndOnceASecond()
	{
		// The quit dialog's calls (the map's notice is a dialog too).
		string quit = Dialog + "17301543, 確認";
		Load("Map");
		Key(KeyCode.Escape);
		Key(KeyCode.Escape);
		// The second press came in the same second, so only one quit dialog was opened.
		Assert.Equal(1, Count(Host.AndroidCalls, quit));
		Host.Run(1);
		Key(KeyCode.Escape);
		Assert.Equal(2, Count(Host.AndroidCalls, quit));

		Host.Run(1);
		// The same key press opens nothing when the platform is not Android.
		Host.Platform = RuntimePlatform.LinuxPlayer;
		Key(KeyCode.Escape);
		Assert.Equal(2, Count(Host.AndroidCalls, quit));
	}

	[Fact]
	public void MenuEntriesArePackedIntoAlignedColumns()
	{
		GameObject target = new GameObject("Target");
		AndroidMenu.Open(new[]
		{
			new AndroidMenu.Item { text = "A" },
			null,
			new AndroidMenu.Item { icon = R.drawable.ic_dialog_alert, target = target, method = "M" },
		});
		// The null entry is skipped, so two items give two values per column, such as "A_" for the
		// texts.
		Assert.Equal("com.obveza.utility.MenuActivity.Show(A_, _17301543, _Target, _M, _)", Host.AndroidCalls.Last());
	}

	[Fact]
	public void AlertDialogSendsItsButtonsAndPacksItsParams()
	{
		GameObject target = new GameObject("Target");
		var yes = new AlertDialog.Paramater.Button("Yes", target, "Positive", "1");
		AlertDialog.Show(new AlertDialog.Paramater(R.drawable.ic_dialog_alert, "T", "M", yes, null, null, 1, null, 3));
		// The three trailing parameters 1, null and 3 are packed into the last field as "1__3",
		// with null left empty between underscores.
		Assert.Equal(Dialog + "17301543, T, M, Yes, Target, Positive, 1, , , , , , , , , 1__3)", Host.AndroidCalls.Last());
	}

	#endregion

	#region Twitter

	[Fact]
	public void TweetOpensTheUrlSchemeAndIsReportedElseNotInstalledIsShown()
	{
		Load("Map");
		Click("TweetButton");
		Assert.Contains("url: twitter://post?message=" + Uri.EscapeDataString("ステージをクリアしました！ #game"), Host.Shown);
		Until(() => Requested("/Game_Web/rest/twitter/tweet device_id=9774d56d682e549c type=1"));

		Host.SetAndroidAnswer(Scenes.UserDataClass, "isExistApplicationFromPackageName", false);
		Click("TweetButton");
		// When the package check answers false, an OK-only dialog is shown instead, and no second
		// URL is opened.
		Assert.Equal(Dialog + "17301543, Twitterがインストールされていません。, , OK, , , , , , , , , , , , )", Host.AndroidCalls.Last());
		Assert.Equal(1, Count(Host.Shown, "url: "));
	}

	#endregion

	#region Database

	private static int Exec(SingleDatabaseSQLiteManager manager, string sql)
	{
		Sqlite3.Vdbe stmt = null;
		string tail = null;
		int rc = Sqlite3.sqlite3_prepare_v2(manager.Connection(), sql, -1, ref stmt, ref tail);
		if (rc == Sqlite3.SQLITE_OK)
		{
			rc = Sqlite3.sqlite3_step(stmt);
			Sqlite3.sqlite3_finalize(stmt);
		}
		return rc;
	}

	[Fact]
	public void DatabaseIsCopiedOnceKeptUnlessOverwrittenAndOpenedOnce()
	{
		SingleDatabaseSQLiteManager manager = new GameObject("SingleDatabaseSQLiteManager").AddComponent<SingleDatabaseSQLiteManager>();
		manager.databaseFile = UnityEngine.ScriptableObject.CreateInstance<UnityEngine.ScriptableObject>();
		manager.databaseFile.name = "main";
		// Open copies the database to main.db in the persistent data path.
		manager.Open("main");
		Assert.True(File.Exists(Host.PersistentDataPath + "/main.db"));
		Assert.Equal(Sqlite3.SQLITE_DONE, Exec(manager, "CREATE TABLE mark (v INTEGER)"));
		Exec(manager, "INSERT INTO mark VALUES (1)");
		Exec(manager, "INSERT INTO mark VALUES (2)");
		// Two inserts into the new table leave the last row id at 2.
		Assert.Equal(2, manager.LastInsertRowId());
		// Opening while already open throws.
		Assert.Throws<Exception>(() => manager.Open("main"));

		manager.Close();
		// Reopening without overwriteIfExists keeps the copied file, so the mark table is still
		// there.
		manager.Open("main");
		Assert.Equal(Sqlite3.SQLITE_ROW, Exec(manager, "SELECT v FROM mark"));
		manager.Key("00ff");
		manager.Rekey("ff00");
		// After Key and Rekey the same connection still reads the table.
		Assert.Equal(Sqlite3.SQLITE_ROW, Exec(manager, "SELECT v FROM mark"));

		manager.Close();
		manager.overwriteIfExists = true;
		// With overwriteIfExists the file is copied again, so mark is gone and only the packaged
		// story table answers.
		manager.Open("main");
		Assert.NotEqual(Sqlite3.SQLITE_OK, Exec(manager, "SELECT v FROM mark"));
		Assert.Equal(Sqlite3.SQLITE_ROW, Exec(manager, "SELECT * FROM story"));
		manager.Close();
	}

	[Fact]
	public void WithNoDatabaseFileNothingOpens()
	{
		SingleDatabaseSQLiteManager manager = new GameObject("SingleDatabaseSQLiteManager").AddComponent<SingleDatabaseSQLiteManager>();
		manager.Open("main");
		// Without databaseFile, Open opens nothing: there is no connection, LastInsertRowId
		// throws, and no .db file is written.
		Assert.Null(manager.Connection());
		Assert.Throws<Exception>(() => manager.LastInsertRowId());
		Assert.Empty(Directory.GetFiles(Host.PersistentDataPath, "*.db"));
	}

	#endregion

	#region Asset lists

	[Fact]
	public void AssetListsFindATextureByName()
	{
		Texture2D texture = new Texture2D(4, 4) { name = "fish" };
		var pool = UnityEngine.ScriptableObject.CreateInstance<Cross.ScriptableObject.ObjectPool>();
		pool.asset = new List<UnityEngine.Object> { null, new UnityEngine.TextAsset { name = "text" }, texture };
		// Null entries and entries that are not textures are passed over. A name that only matches
		// a TextAsset gives null.
		Assert.Same(texture, pool.GetTexture2D("fish"));
		Assert.Null(pool.GetTexture2D("text"));

		var list = UnityEngine.ScriptableObject.CreateInstance<Cross.ScriptableObject.TextAsset>();
		list.asset = new List<UnityEngine.TextAsset> { null, Resources.Load<UnityEngine.TextAsset>("Image/Story/st_1") };
		// The list builds a texture from the text asset of that name. The texture takes the
		// asset's name and uses trilinear filtering.
		Texture2D image = list.GetTexture2D("st_1");
		Assert.Equal("st_1", image.name);
		Assert.True(image.width > 2);
		Assert.Equal(FilterMode.Trilinear, image.filterMode);
		Assert.Null(list.GetTexture2D("st_2"));
	}

	#endregion

	#region One of a kind

	[Fact]
	public void UniqueGameobjectKeepsTheFirstAcrossSceneLoads()
	{
		Load("Map");
		UniqueGameobject first = UnityEngine.Object.FindObjectOfType<UniqueGameobject>();
		Load("Gallery");
		// One frame lets the duplicate from the new scene be destroyed, while the first object
		// survives the load.
		Host.Step();
		Assert.True(first);
		Assert.Equal(new[] { first }, UnityEngine.Object.FindObjectsOfType<UniqueGameobject>(true));
		Assert.Single(UnityEngine.Object.FindObjectsOfType<AndroidManager>(true));
	}

	[Fact]
	public void Effect1RemovesItsEffectRoot()
	{
		GameObject root = new GameObject("Effect");
		GameObject child = new GameObject("Effect1");
		child.transform.SetParent(root.transform);
		// Destroy takes the whole root that holds the effect, and both objects are gone after one
		// frame.
		child.AddComponent<Effect1>().Destroy();
		Host.Step();
		Assert.False(root);
		Assert.False(child);
	}

	#endregion
}
