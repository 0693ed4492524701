// The start's Cross objects: what each scene holds of the Cross library (Facebook, ads, the Android bridges and
// back-key buttons, Twitter), with their serialized fields as Unity's scene files would hold them (the engine's
// part), and the device stand-in's answers (the device's part). Called by each scene builder (Scenes.cs).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cross;
using Cross.Android;

public static partial class Scenes
{
	#region 定数

	/// <summary>
	/// The native class the device values are read from.
	/// </summary>
	public const string UserDataClass = "com.obveza.utility.UserData";

	#endregion

	#region 端末

	/// <summary>
	/// The device: an Android one (its back key counts), Japanese, with an Android ID, version 1, its storage
	/// folder (with the separator at its end) and Twitter installed. A caller may set others after Register.
	/// </summary>
	private static void Device()
	{
		Host.Platform = RuntimePlatform.Android;
		Host.SetAndroidAnswer( UserDataClass, "getCountryCode", "jp" );
		Host.SetAndroidAnswer( UserDataClass, "getDeviceId", "9774d56d682e549c" );
		Host.SetAndroidAnswer( UserDataClass, "getVersionCode", 1 );
		Host.SetAndroidAnswer( UserDataClass, "getSaveStorageDirectory", Host.PersistentDataPath + "/" );
		Host.SetAndroidAnswer( UserDataClass, "isExistApplicationFromPackageName", true );
	}

	#endregion

	#region シーン

	/// <summary>
	/// The objects every scene holds: the managers root (kept across scenes; the copy each next scene holds
	/// is removed by its UniqueGameobject), the bridges and Facebook manager of the scene, and the buttons.
	/// </summary>
	static partial void CrossObjects()
	{
		GameObject managers = Make( "Managers", null, 0, 0, 0 );
		managers.AddComponent<UniqueGameobject>();
		managers.AddComponent<AndroidManager>();
		UnityAdsManager ads = managers.AddComponent<UnityAdsManager>();
		Set( ads, "appId", "1000000" );
		Set( ads, "testMode", true );
		Set( ads, "timeLimit", 3f );

		Make( "UserData", null, 0, 0, 0 ).AddComponent<UserData>();
		Make( "AlertDialog", null, 0, 0, 0 ).AddComponent<AlertDialog>();
		Make( "AndroidMenu", null, 0, 0, 0 ).AddComponent<AndroidMenu>();
		Make( "UrlScheme", null, 0, 0, 0 ).AddComponent<UrlScheme>();

		FacebookManager facebook = Make( "FacebookManager", null, 0, 0, 0 ).AddComponent<FacebookManager>();
		Set( facebook, "initialize", true );
		Set( facebook, "appUrl", "https://example.com/" );

		FacebookButtons();
		TweetButton tweet = Tweet();
		AndroidButtons( managers, tweet.gameObject );
		Make( "UnityAdsButton", null, 0, -4.5f, 0 ).AddComponent<UnityAdsButton>();
	}

	#endregion

	#region 部品

	/// <summary>
	/// The login button (with a notice shown only while logged out), the login/logout button (its label
	/// on while logged in), the feed and the app-request buttons.
	/// </summary>
	private static void FacebookButtons()
	{
		GameObject notice = Label( "FacebookLoginNotice", null, 0, -2.5f, "Log in with Facebook" ).gameObject;
		GameObject login = Make( "FacebookLoginButton", null, 0, -3, 0 );
		Set( login.AddComponent<FacebookLoginButton>(), "toggle", new List<GameObject> { notice } );

		GameObject loginLogout = Make( "FacebookLoginLogoutButton", null, 0, -3.5f, 0 );
		FacebookLoginLogoutButtonCustom custom = loginLogout.AddComponent<FacebookLoginLogoutButtonCustom>();
		Set( custom, "login", true );
		Set( custom, "target", new List<MonoBehaviour> { Label( "FacebookLogoutText", loginLogout.transform, 0, 0, "Logout" ) } );

		FacebookFeedButton feed = Make( "FacebookFeedButton", null, -2, -4, 0 ).AddComponent<FacebookFeedButton>();
		Set( feed, "imageUrl", "https://example.com/feed.png" );
		feed.jpTitle = "ステージクリア";
		feed.jpText = "ステージをクリアしました！";
		feed.usTitle = "Stage clear";
		feed.usText = "I cleared a stage!";

		FacebookAppRequestButton request = Make( "FacebookAppRequestButton", null, 2, -4, 0 ).AddComponent<FacebookAppRequestButton>();
		Set( request, "title", "Invite" );
		Set( request, "message", "Come and play with me!" );
	}

	/// <summary>
	/// The tweet button: it calls itself back (Result) and holds the not-installed dialogs its Set builds
	/// in the editor.
	/// </summary>
	private static TweetButton Tweet()
	{
		GameObject button = Make( "TweetButton", null, 0, -5, 0 );
		TweetButton tweet = button.AddComponent<TweetButton>();
		Set( tweet, "type", 1 );
		Set( tweet, "target", button );
		Set( tweet, "method", "Result" );
		Set( tweet, "jpDialog", new AlertDialog.Paramater( R.drawable.ic_dialog_alert, "Twitterがインストールされていません。", string.Empty, new AlertDialog.Paramater.Button( "OK", null, string.Empty, string.Empty ), null, null ) );
		Set( tweet, "usDialog", new AlertDialog.Paramater( R.drawable.ic_dialog_alert, "Twitter is not installed.", string.Empty, new AlertDialog.Paramater.Button( "OK", null, string.Empty, string.Empty ), null, null ) );
		tweet.jpText = "ステージをクリアしました！ #game";
		tweet.usText = "I cleared a stage! #game";
		return tweet;
	}

	/// <summary>
	/// The back key opens the quit dialog (its jp and us dialogs as its Start fills them in the editor);
	/// the menu key opens the menu: tweet, and quit through AndroidManager.Finish.
	/// </summary>
	private static void AndroidButtons(GameObject managers, GameObject tweet)
	{
		GameObject quit = Make( "AndroidButtonDialogQuit", null, 0, 0, 0 );
		AndroidButtonDialogQuit dialog = quit.AddComponent<AndroidButtonDialogQuit>();
		Set( dialog, "keyCode", KeyCode.Escape );
		Set( dialog, "jp", QuitDialog( quit, "確認", "アプリを終了しますか？", "はい", "いいえ" ) );
		Set( dialog, "us", QuitDialog( quit, "Check", "App Exit?", "Yes", "No" ) );

		AndroidButtonMenuQuit menu = Make( "AndroidButtonMenuQuit", null, 0, 0, 0 ).AddComponent<AndroidButtonMenuQuit>();
		Set( menu, "keyCode", KeyCode.Menu );
		Set( menu, "item", new List<AndroidMenu.Item>
		{
			new AndroidMenu.Item { text = "Tweet", target = tweet, method = "OnClick" },
			new AndroidMenu.Item { text = "Quit", icon = R.drawable.ic_dialog_alert, target = managers, method = "Finish" },
		} );
	}

	private static AlertDialog.Paramater QuitDialog(GameObject target, string title, string message, string yes, string no)
	{
		return new AlertDialog.Paramater( R.drawable.ic_dialog_alert, title, message,
			new AlertDialog.Paramater.Button( yes, target, "Positive", string.Empty ), null,
			new AlertDialog.Paramater.Button( no, target, "Negative", string.Empty ) );
	}

	#endregion
}
