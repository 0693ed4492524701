/*
 * Checks the Service calls, the server-driven notice dialogs, the Facebook page incentive and play
 * timing against TestServer.Server. Each test marks the log position, triggers game code and waits
 * with Until, then compares the requests since the mark as "section/name fields" lines. The
 * constructor gives the Android user-data class fixed answers: save directory, country jp, version
 * 41 and model Pixel. Registration fields and notice filters depend on these answers. Notices are
 * built on bare GameObjects whose private fields are set through Scenes.Set, and Press answers a
 * dialog by sending the recorded button target back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cross;
using Cross.Android;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestSetup;

/// <summary>
/// The game server's calls, the server notices, the Facebook page incentive and play
/// timing, through the game's code against the server stand-in.
/// </summary>
public class ServerTests
{
	public ServerTests()
	{
		Host.Reset();
		Host.Output = null;
		// The trailing slash matters because callers append file names directly, as
		// SaveStorageDirectory + "Referrer.txt" does.
		Host.SetAndroidAnswer(Scenes.UserDataClass, "getSaveStorageDirectory", Host.PersistentDataPath + "/");
		Host.SetAndroidAnswer(Scenes.UserDataClass, "getCountryCode", "jp");
		Host.SetAndroidAnswer(Scenes.UserDataClass, "getCountryCodeSim", "jp");
		Host.SetAndroidAnswer(Scenes.UserDataClass, "getVersionCode", 41);
		Host.SetAndroidAnswer(Scenes.UserDataClass, "getDeviceModel", "Pixel");
	}

	#region helpers

	private static int Mark()
	{
		// Since skips this many entries, so only requests made after the mark are compared.
		lock (TestServer.Server.Requests) { return TestServer.Server.Requests.Count; }
	}

	/// <summary>The requests since mark, as "section/name fields".</summary>
	private static List<string> Since(int mark)
	{
		lock (TestServer.Server.Requests)
		{
			// Keeps the text after "/rest/" (six characters). For example,
			// ".../Game_Web/rest/user/login generateId=x" becomes "user/login generateId=x".
			return TestServer.Server.Requests.Skip(mark).Select(l => l.Substring(l.IndexOf("/rest/") + 6)).ToList();
		}
	}

	private static void Wait(Func<Action<JsonOperation>, JsonOperation> call)
	{
		bool done = false;
		// The callback goes in as the call's finally argument, so the wait ends on failure as well
		// as success.
		call(jo => done = true);
		Until(() => done);
	}

	private static List<string> Dialogs()
	{
		return Host.AndroidCalls.Where(c => c.StartsWith("com.obveza.utility.Dialog.show(")).ToList();
	}

	/// <summary>A notice object as a scene holds it, shown when enabled.</summary>
	private static ServerDataDialogNormal Notice(int dialogId)
	{
		var body = new GameObject("notice");
		// The object stays inactive until dialogId and onEnable are set, so enabling it shows the
		// chosen notice. The 0.2 s run gives its dialog data time to arrive.
		body.SetActive(false);
		var notice = body.AddComponent<ServerDataDialogNormal>();
		Scenes.Set(notice, "dialogId", (DialogId)dialogId);
		Scenes.Set(notice, "onEnable", true);
		body.SetActive(true);
		Host.Run(0.2f);
		return notice;
	}

	/// <summary>Presses a button of the last shown dialog, as the native side does (0 left, 1 center, 2 right).</summary>
	private static void Press(int button)
	{
		string[] args = Dialogs().Last().Split(", ");
		// Argument 0 still carries the call prefix, so button b's target, method and parameter sit
		// at 4+4b, 5+4b and 6+4b. For b = 2 these are args[12], args[13] and args[14].
		Host.UnitySendMessage(args[4 + 4 * button], args[5 + 4 * button], args[6 + 4 * button]);
	}

	/// <summary>The caller's part: a timed play that saves its stage name and score.</summary>
	private class Timed : PlayStatus
	{
		public void Finish(string string02, int? int02, Action<JsonOperation> @finally)
		{
			// Fills in "boss" as the third string and leaves every other value null, so only the
			// stage name, score and callback vary.
			Finish(string02, "boss", int02,
				null, null, null, null, null, null, null, null, null, null, null, null, null, null,
				null, null, null, null, null, null, null, null, null, null, null, null, null, null,
				null, null, @finally);
		}
	}

	#endregion

	#region Service

	[Fact]
	public void ServiceCallsReachTheServerAndHandBackParsedAnswers()
	{
		int mark = Mark();
		var user = Register();
		var stored = TestServer.Server.Users[user.generateId];
		Assert.Equal(stored.id, user.id);
		Assert.Equal("jp", user.countryCode);
		Assert.Equal(41, user.appVer);

		UserJsonObject answer = null;
		Service.UserLogin(u => answer = u);
		Until(() => answer != null);
		Service.UpdateUserName("Nemo", u => answer = u);
		Until(() => answer.userName == "Nemo");
		Service.UpdateCountryCode("us", u => answer = u);
		Until(() => answer.countryCode == "us");
		Wait(f => Service.UpdateInt03(5, null, null, f));
		// Adds 3 to the stored 5: the user status is loaded first, then int03=8 is written. The
		// expected list shows this order.
		Service.AddUserInt(Service.UserIntType.Cache, 3);
		Until(() => stored.int03 == 8);
		answer = null;
		Service.LoadUserStatus(u => answer = u, null);
		Until(() => answer != null);
		Assert.Equal(8, answer.int03);
		Assert.Equal("Nemo", Service.User.userName);

		MainJsonObject main = null;
		DateTime time = default(DateTime);
		DialogJsonObject dialogs = null;
		Service.LoadMain(m => main = m);
		Until(() => main != null);
		Service.LoadServerTime(t => time = t);
		Until(() => time != default(DateTime));
		Service.LoadDialog(d => dialogs = d);
		Until(() => dialogs != null);
		// Without ids, loadMain returns the server's own main rows 1 and 2.
		Assert.Equal(new int?[] { 1, 2 }, main.data.Select(d => d.id));
		Assert.Equal(30, main.data[0].int02);
		Assert.InRange(time, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
		Assert.Equal("https://example.com/news", dialogs.list[0].leftString);

		Wait(f => Service.UpdateUserDailyHistory(null, null, f));
		Wait(f => Service.AddStageHistoryPlay(3, 2, 40, Service.StageResultType.Success, 1, 2, 3, 4, 5, null, null, f));
		Wait(f => Service.UpdateStageHistoryContinue(3, 2, null, null, f));

		string id = "generateId=" + user.generateId;
		Assert.Equal(new[]
		{
			"user/register countryCode=jp userName= appVer=41 model=Pixel",
			"user/login " + id + " appVer=41",
			"user/updateUserName " + id + " userName=Nemo",
			"user/updateCountryCode " + id + " countryCode=us",
			"user/updateInt03 " + id + " int03=5",
			"user/loadStatus " + id,
			"user/updateInt03 " + id + " int03=8",
			"user/loadStatus " + id,
			"main/loadMain id=",
			"main/loadServerTime a=a",
			"dialog/loadDialog a=a",
			"history/updateUserDailyHistory " + id,
			"history/addStageHistoryPlay stageId=3 stageVer=2 playTime=40 resultType=1 int01=1 int02=2 int03=3 int04=4 int05=5",
			"history/updateStageHistoryContinue stageId=3 stageVer=2",
		}, Since(mark));

		// A login the server refuses keeps the cached user.
		mark = Mark();
		Service.UserLogin("unknown", null);
		// The refused login still makes one request, and the 0.2 s run lets its failure be handled
		// before the cached name is checked.
		Until(() => Since(mark).Count == 1);
		Host.Run(0.2f);
		Assert.Equal("Nemo", Service.User.userName);
	}

	[Fact]
	public void EmptyGenerateIdFailsAtOnceAndSendsNothing()
	{
		int mark = Mark();
		var calls = new List<string>();
		// With no generateId, each call answers its failure and finally callbacks at once with
		// null, and returns null instead of sending.
		Assert.Null(Service.UserLogin(jo => calls.Add("success"), jo => calls.Add("failure " + (jo == null)), jo => calls.Add("finally " + (jo == null))));
		Assert.Null(Service.UpdateInt03(5, null, jo => calls.Add("failure"), jo => calls.Add("finally")));
		Service.LoadUserStatus(null, u => calls.Add("user " + (u == null)));
		Assert.Null(Service.RegisterReferrerType());
		Assert.Equal(new[] { "failure True", "finally True", "failure", "finally", "user True" }, calls);
		Host.Run(0.2f);
		Assert.Empty(Since(mark));
	}

	[Fact]
	public void TheMapRegistersAUserOnlyWhileTheGenerateIdIsEmpty()
	{
		int mark = Mark();
		// Registration is reset, so this Map load has to register a user. The second load finds
		// the id set and registers nothing.
		Scenes.Register();
		Load("Map");
		Until(() => !string.IsNullOrEmpty(Utility.GenerateId));
		Assert.True(TestServer.Server.Users.ContainsKey(Utility.GenerateId));

		Load("Map");
		Host.Run(0.5f);
		Assert.Single(Since(mark), r => r.StartsWith("user/register"));
	}

	[Fact]
	public void RegisterReferrerTypeSendsTheFileAndDeletesIt()
	{
		Utility.GenerateId = "referred";
		string path = Utility.SaveStorageDirectory + "Referrer.txt";
		File.WriteAllText(path, "campaign-7");
		int mark = Mark();

		Service.RegisterReferrerType();
		// The file's content is sent as the referrer type together with the generateId. The file
		// is deleted once the request is done.
		Until(() => !File.Exists(path));
		Assert.Equal(new[] { "referrer/registerGenerateId referrerType=campaign-7 generateId=referred" }, Since(mark));
	}

	[Fact]
	public void UserProgressWritesFirstThenOnlyMovesForward()
	{
		var user = Register();
		var stored = TestServer.Server.Users[user.generateId];
		// The stored 5 is ahead of every step here, yet the first update still writes -1.
		stored.int01 = 5;
		int mark = Mark();

		// The first write goes through unchecked, even backwards.
		Service.UpdateUserProgress(Service.UserProgress.StoryStart);
		Until(() => stored.int01 == -1);
		Service.UpdateUserProgress(Service.UserProgress.StoryFinish);
		Until(() => stored.int01 == 0);
		// After the first write, each update loads the status and writes only a higher value.
		// StoryStart (-1) is not above 0, so it only loads, making the fourth request.
		Service.UpdateUserProgress(Service.UserProgress.StoryStart);
		Until(() => Since(mark).Count == 4);
		Host.Run(0.2f);
		// A given record is compared without loading.
		Service.UpdateUserProgress(Service.UserProgress.Stage, new UserJsonObject { int01 = 1 });
		// Stage is 1, so a given record with 1 sends nothing and one with 0 writes 1, and neither
		// loads the status.
		Service.UpdateUserProgress(Service.UserProgress.Stage, new UserJsonObject { int01 = 0 });
		Until(() => stored.int01 == 1);

		string id = "generateId=" + user.generateId;
		Assert.Equal(new[]
		{
			"user/updateInt01 " + id + " int01=-1",
			"user/loadStatus " + id,
			"user/updateInt01 " + id + " int01=0",
			"user/loadStatus " + id,
			"user/updateInt01 " + id + " int01=1",
		}, Since(mark));
	}

	[Fact]
	public void LoadMainJoinsItsIdsWithUnderscores()
	{
		int mark = Mark();
		MainJsonObject main = null;
		// Ids keep the order given, so 2 and 1 go out as id=2_1 and the rows come back as 2, 1.
		Service.LoadMain(jo => main = jo.GetJson<MainJsonObject>(), null, null, 2, 1);
		Until(() => main != null);
		Assert.Equal(new[] { "main/loadMain id=2_1" }, Since(mark));
		Assert.Equal(new int?[] { 2, 1 }, main.data.Select(d => d.id));
	}

	#endregion

	#region Notices

	[Fact]
	public void NoticeShowsCountsDownAndItsButtonsOpenTheUrlOrQuit()
	{
		var notice = Notice(2);
		Assert.Equal(new[] { "com.obveza.utility.Dialog.show(0, アップデート, 新しいバージョンがあります。, 更新する, notice, LeftButtonListner, "
			+ ServerDataDialogBase.Dialog.PositiveButton.Value + ", , , , , 終了, notice, RightButtonListner, "
			+ ServerDataDialogBase.Dialog.PositiveButton.Value + ", )" }, Dialogs());

		// The left button opens its URL and the right one quits.
		Press(0);
		Press(2);
		Assert.Equal(new[] { "url: https://example.com/update", "quit: Application.Quit()" },
			Host.Shown.Where(l => l.StartsWith("url:") || l.StartsWith("quit:")));

		// Counted 3: shown twice more, then never again.
		for (int i = 0; i < 3; i++)
		{
			notice.gameObject.SetActive(false);
			notice.gameObject.SetActive(true);
			Host.Run(0.2f);
		}
		Assert.Equal(3, Dialogs().Count);
		// The count type kept in PlayerPrefs is what stops the notice from showing on later
		// enables.
		Assert.Equal((int)CountType.以降表示しない, PlayerPrefs.GetInt("Cross.ServerDataDialogBase.CountTypeKey"));
	}

	[Fact]
	public void NoticesOutsideTheirDatesLanguageOrVersionAreNotShown()
	{
		Notice(3);
		Notice(4);
		Host.SetAndroidAnswer(Scenes.UserDataClass, "getVersionCode", 100);
		// A version code of 100 also keeps notice 2 from showing.
		Notice(2);
		Assert.Empty(Dialogs());
	}

	[Fact]
	public void EnglishNoticeShowsEveryLaunchWithEachButtonsOwnTextAndUrl()
	{
		Host.SetAndroidAnswer(Scenes.UserDataClass, "getCountryCode", "us");
		var notice = Notice(5);
		// Showing it again gives a second dialog, as this notice is not counted.
		notice.ShowDialog();
		Assert.Equal(2, Dialogs().Count);
		Assert.Equal(new[] { "Campaign", "Double pearls this week.", "Shop", "More", "Rate" },
			Dialogs().Last().Split(", ").Where((a, i) => i == 1 || i == 2 || i % 4 == 3).Take(5));

		Press(1);
		Press(2);
		// Center, right and left open the campaign, rate and shop URLs in that order, each button
		// with its own URL.
		Press(0);
		Assert.Equal(new[] { "url: https://example.com/campaign", "url: https://example.com/rate", "url: https://example.com/shop" },
			Host.Shown.Where(l => l.StartsWith("url:")));
	}

	[Fact]
	public void JudgeDialogIfTypeHoldsVersionUpNoticesToOlderVersions()
	{
		var notice = Notice(0);
		int? none = null, plain = (int)DialogIfType.Default, versionUp = (int)DialogIfType.VersionUp;
		// Without a type the notice is not shown. A missing type or Default passes.
		Assert.False(notice.JudgeDialogIfType(null));
		Assert.True(notice.JudgeDialogIfType(none, 1, 0, 0, 0));
		Assert.True(notice.JudgeDialogIfType(plain, 1, 0, 0, 0));
		// The device reports version 41, so VersionUp passes for 42 but not for 41.
		Assert.True(notice.JudgeDialogIfType(versionUp, 42, 0, 0, 0));
		Assert.False(notice.JudgeDialogIfType(versionUp, 41, 0, 0, 0));
	}

	#endregion

	#region Facebook page incentive

	[Fact]
	public void FirstClickGrantsPearlsEverywhereAndSendsThemFlying()
	{
		var user = Register();
		var stored = TestServer.Server.Users[user.generateId];
		stored.int03 = 500;
		PlayerData.Pearl = 500;

		var target = new GameObject("pearls");
		target.transform.position = new Vector3(3, 4, 0);
		var image = new GameObject("pearl");
		image.SetActive(false);
		// Scenes.Set returns the component, so calls chain. The object stays inactive while the
		// target and the 5 s flight time are set.
		var flight = Scenes.Set(Scenes.Set(image.AddComponent<ToTargetVectorAnimationVersionPearl>(), "target", target), "time", 5f);
		image.SetActive(true);
		var label = new GameObject("cache");
		label.SetActive(false);
		Scenes.Set(label.AddComponent<CacheView>(), "cache", label.AddComponent<Text>());
		label.SetActive(true);
		var button = new GameObject("facebook");
		button.SetActive(false);
		var incentive = button.AddComponent<ToFacebookPageIncentive>();
		Scenes.Set(incentive, "url", "https://facebook.example/page");
		Scenes.Set(incentive, "incentiveValue", 30);
		Scenes.Set(incentive, "incentiveImage", flight);
		Scenes.Set(incentive, "targetPearl", target);
		Scenes.Set(incentive, "spawnSpan", 0.1f);
		button.SetActive(true);
		Host.Step();

		int mark = Mark();
		incentive.OnClick();
		// The grant is applied locally at once, 500 + 30 = 530, while the server update follows.
		Assert.Equal(530, PlayerData.Pearl);
		Assert.Equal("url: https://facebook.example/page", Host.Shown.Last(l => l.StartsWith("url:")));
		Until(() => stored.int03 == 530);
		Host.Run(3.5f);
		Assert.Equal("530", label.GetComponent<Text>().text);
		var pearls = UnityEngine.Object.FindObjectsOfType<ToTargetVectorAnimationVersionPearl>();
		// With a 0.1 s spawn span, all 30 pearl images exist after 3.5 s. Each lies between its
		// start and the target at x = 3.
		Assert.Equal(30, pearls.Length);
		Assert.All(pearls, p => Assert.InRange(p.transform.position.x, 0.1f, 3f));

		incentive.OnClick();
		// A second click opens the page again but grants nothing: the count stays 530, no pearls
		// fly and no second update is sent.
		Host.Run(5f);
		Assert.Equal(530, PlayerData.Pearl);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<ToTargetVectorAnimationVersionPearl>());
		Assert.Equal(new[] { "user/updateInt03 generateId=" + user.generateId + " int03=530" }, Since(mark));
		Assert.Equal(2, Host.Shown.Count(l => l == "url: https://facebook.example/page"));
	}

	#endregion

	#region Play timing

	[Fact]
	public void PlayTimeHoldsWhilePausedAndFinishSendsOneHistory()
	{
		Utility.GenerateId = "player-17";
		var status = new GameObject("status").AddComponent<Timed>();
		int mark = Mark();

		status.Play();
		Host.Run(2f);
		status.Pause();
		Host.Run(5f);
		status.Resume();
		// Play runs 2 s, pauses 5 s and resumes 1.5 s, so about 3.5 s count and are sent as
		// int01=3. The pause is left out.
		Host.Run(1.5f);
		int finished = 0;
		status.Finish("stage-3", 7, jo => finished++);
		Until(() => finished == 1);
		// A second Finish sends nothing and does not call its callback.
		status.Finish("stage-3", 7, jo => finished++);
		Host.Run(0.2f);

		Assert.Equal(1, finished);
		Assert.Equal(new[] { "history/insertCommonHistory type=0 string01=player-17 string02=stage-3 string03=boss int01=3 int02=7" }, Since(mark));
	}

	#endregion
}
