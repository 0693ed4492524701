using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestSetup;

/// <summary>
/// The screens as the example joins them (Map, Story, Gallery), saved progress and the debug panels,
/// and the rules they rest on: the map camera's bounds, the dialog's stars, the story's paging.
/// </summary>
public class ScreensTests
{
	/// <summary>The map's half size in world units (1280 x 2272 pixels, 100 a unit).</summary>
	private const float MapX = 6.4f, MapY = 11.36f;

	public ScreensTests()
	{
		Host.Reset();
		Host.Output = null;
		MapScene.ReleaseNextStage = false;
		Scenes.Register();
	}

	/// <summary>A live object by name, inactive ones too.</summary>
	private static GameObject Find(string name)
	{
		return UnityEngine.Object.FindObjectsOfType<Transform>(true).Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
	}

	private static T Find<T>(string name) where T : Component
	{
		return Find(name).GetComponent<T>();
	}

	/// <summary>Presses a mouse button at from, moves to to in frames, releases.</summary>
	private static void Drag(Vector2 from, Vector2 to, int button = 0, int frames = 10)
	{
		Host.MousePosition = from;
		Host.SetMouseButton(button, true);
		Host.Step();
		for (int i = 1; i <= frames; i++)
		{
			Host.MousePosition = from + (to - from) * ((float)i / frames);
			Host.Step();
		}
		Host.SetMouseButton(button, false);
		Host.Step();
	}

	private static void Tap()
	{
		Host.SetMouseButton(0, true);
		Host.Step();
		Host.SetMouseButton(0, false);
		Host.Step();
	}

	private static void Near(float x, float y, Vector3 actual)
	{
		Assert.Equal(x, actual.x, 3);
		Assert.Equal(y, actual.y, 3);
	}

	private static string Text(string name)
	{
		return Find<Text>(name).text;
	}

	#region The map and the stage dialog

	[Fact]
	public void MapOpensOnTheCurrentStageZoomsInOpensTheReleasedStageOnceAndTouchCanBeCancelled()
	{
		PlayerData.ReleaseStage(3);
		MapScene.ReleaseNextStage = true;
		Load("Map");
		Assert.NotNull(Find("StageButton3"));
		Assert.Null(Find("StageButton4"));
		Assert.Null(Find("StageButton5"));

		Host.Run(2f);
		Camera camera = Find<Camera>("MapCamera");
		Near(-1, -1, camera.transform.position);
		Assert.Equal(MapY / 2, camera.orthographicSize, 3);
		Assert.True(Find("StageSelectDialog").activeSelf);
		Assert.Equal("STAGE 3", Text("StageSelectIndex"));
		Assert.False(MapScene.ReleaseNextStage);

		Load("Map");
		Host.Run(2f);
		Assert.False(Find("StageSelectDialog").activeSelf);

		// While a MapCameraTouchCancel is switched on, a drag moves nothing.
		camera = Find<Camera>("MapCamera");
		Vector3 start = camera.transform.position;
		Find("MapCameraTouchCancel").SetActive(true);
		Drag(new Vector2(320, 568), new Vector2(320, 368));
		Host.Run(1f);
		Assert.Equal(start, camera.transform.position);

		Find("MapCameraTouchCancel").SetActive(false);
		Drag(new Vector2(320, 568), new Vector2(320, 368));
		Assert.True(camera.transform.position.y > start.y + 1);
	}

	[Fact]
	public void DragsAndZoomsKeepTheMapCameraInsideTheMap()
	{
		Load("Map");
		Host.Run(2f);
		Camera camera = Find<Camera>("MapCamera");
		// Stage 1's button sits lower than the zoomed-in view may go.
		Near(-2, -MapY / 2, camera.transform.position);

		Action inside = () =>
		{
			float h = camera.orthographicSize, w = h * 640 / 1136;
			Vector3 p = camera.transform.position;
			Assert.InRange(h, MapY / 2 - 1e-3f, MapY + 1e-3f);
			Assert.InRange(p.x, -MapX + w - 1e-3f, MapX - w + 1e-3f);
			Assert.InRange(p.y, -MapY + h - 1e-3f, MapY - h + 1e-3f);
		};

		// The map follows the finger: down moves the view up, as far as the top edge.
		Drag(new Vector2(320, 1100), new Vector2(320, 100));
		Host.Run(1f);
		inside();
		Assert.Equal(MapY / 2, camera.transform.position.y, 3);
		Drag(new Vector2(100, 568), new Vector2(600, 568));
		Host.Run(1f);
		inside();
		Assert.Equal(-MapX + MapX / 2, camera.transform.position.x, 3);

		// A right-drag towards the corner zooms out to the whole map, away from it back in.
		Drag(new Vector2(600, 1100), new Vector2(10, 10), 1);
		inside();
		Assert.Equal(MapY, camera.orthographicSize, 3);
		Assert.Equal(2f, camera.transform.localScale.x, 3);
		Drag(new Vector2(10, 10), new Vector2(600, 1100), 1);
		inside();
		Assert.Equal(MapY / 2, camera.orthographicSize, 3);

		// A pinch in the middle of a drag: the finger left after it drags on from where it is.
		Host.MousePosition = new Vector2(320, 568);
		Host.SetMouseButton(0, true);
		Host.Step();
		Host.SetMouseButton(1, true);
		Host.MousePosition = new Vector2(320, 900);
		Host.Run(0.3f);
		Host.SetMouseButton(1, false);
		Host.Step();
		Vector3 afterPinch = camera.transform.position;
		Host.Step();
		Host.SetMouseButton(0, false);
		Assert.Equal(afterPinch, camera.transform.position);
	}

	[Fact]
	public void StageButtonOpensTheDialogReturnClosesItAndGamePlayNeedsALife()
	{
		PlayerData.ReleaseStage(2);
		Load("Map");
		Host.Run(2f);

		Click("StageButton2");
		GameObject dialog = Find("StageSelectDialog");
		Assert.True(dialog.activeSelf);
		Assert.True(dialog.transform.localScale.x < 1);
		Host.Run(0.3f);
		Assert.Equal(Vector3.one, dialog.transform.localScale);
		Assert.Equal("STAGE 2", Text("StageSelectIndex"));

		dialog.SendMessage("Return");
		Host.Run(0.3f);
		Assert.False(dialog.activeSelf);

		// No play life left: the life-recovery dialog opens, no scene loads.
		PlayerPrefs.SetInt("PlayLifeManager/PlayLife/Current", 0);
		Click("StageButton2");
		dialog.SendMessage("GamePlay");
		Assert.Equal(new[] { "Play open" }, Find<Animator>("LifeRecoveryDialog").Calls);
		Assert.DoesNotContain(Host.Shown, line => line.StartsWith("scene: Story"));

		// With a life, stage 2 goes on to its story first.
		PlayerPrefs.SetInt("PlayLifeManager/PlayLife/Current", 1);
		dialog.SendMessage("GamePlay");
		Host.Step();
		Assert.Equal("scene: Story", Host.Shown.Last(line => line.StartsWith("scene: ")));
		Assert.Equal(2, StoryScene.Stage);
		Assert.Equal(Scene.Game, StoryScene.To);
	}

	[Fact]
	public void TheDialogShowsOneStarForEachStarTheSavedStatusHolds()
	{
		Load("Map");
		Host.Run(2f);
		var expected = new Dictionary<PlayerStageStatus, int>
		{
			{ PlayerStageStatus.None, 0 }, { PlayerStageStatus.Release, 0 }, { PlayerStageStatus.Play, 0 },
			{ PlayerStageStatus.Clear0, 0 }, { PlayerStageStatus.Clear1, 1 }, { PlayerStageStatus.Clear2, 2 }, { PlayerStageStatus.Clear3, 3 },
		};
		foreach (var pair in expected)
		{
			PlayerData.SaveStage(1, pair.Key);
			Click("StageButton1");
			bool[] stars = { Find("LeftStar").activeSelf, Find("CenterStar").activeSelf, Find("RightStar").activeSelf };
			Assert.Equal(Enumerable.Range(0, 3).Select(i => i < pair.Value), stars);
		}
	}

	#endregion

	#region The story

	[Fact]
	public void StoryPlaysItsSlidesReportsProgressThenLoadsTheTargetAndNoRowsLoadAtOnce()
	{
		var user = Register();

		Load("Map");
		StoryScene.ChangeScene(1, GameScene.StoryBefore, Scene.Map);
		Host.Run(0.5f);
		Assert.Equal("scene: Story", Host.Shown.Last(line => line.StartsWith("scene: ")));
		Assert.Equal((int)Cross.Service.UserProgress.StoryStart, TestServer.Server.Users[user.generateId].int01);

		// Three slides of 3 s: the first a second longer, half a second of fade between them.
		Host.Run(10.3f);
		Assert.NotNull(Find("StoryView"));
		Host.Run(0.5f);
		Assert.Null(Find("StoryView"));
		Assert.NotNull(Find("MapScene"));
		Assert.Equal((int)Cross.Service.UserProgress.StoryFinish, TestServer.Server.Users[user.generateId].int01);

		Host.Shown.Clear();
		StoryScene.ChangeScene(2, GameScene.StoryAfter, Scene.Gallery);
		Assert.Equal(new[] { "scene: Gallery" }, Host.Shown.Where(line => line.StartsWith("scene: ")));
	}

	[Fact]
	public void StorySlidesStayTheirTimeCrossFadeToTheNextAndFinishOnceAfterTheLast()
	{
		var body = new GameObject("story");
		var view = body.AddComponent<StoryView>();
		var front = new GameObject("front").AddComponent<MeshRenderer>();
		var back = new GameObject("back").AddComponent<MeshRenderer>();
		Scenes.Set(view, "frontQuad", front);
		Scenes.Set(view, "backQuad", back);
		Scenes.Set(view, "fadeTime", 0.5f);
		Func<int, int, StoryDto> row = (time, image) => new StoryDto { master = new StoryDto.Master { Stage = 1, Time = time, Image = image } };
		int finished = 0;

		view.Initialize(new List<StoryDto> { row(2, 1), row(1, 2), row(5, 3) }, () => finished++);
		Texture second = back.material.mainTexture;
		Assert.NotNull(front.material.mainTexture);
		Assert.NotNull(second);

		// The first slide stays its time and a second, then fades out over the next.
		Host.Run(2.9f);
		Assert.Equal(1f, front.material.color.a);
		Host.Run(0.35f);
		Assert.InRange(front.material.color.a, 0.3f, 0.7f);
		Host.Run(0.35f);
		Assert.Same(second, front.material.mainTexture);
		Assert.Equal(1f, front.material.color.a);
		Texture third = back.material.mainTexture;

		Host.Run(0.8f);
		Assert.Same(second, front.material.mainTexture);
		Assert.Equal(0, finished);
		// The last slide stays its time too.
		Host.Run(1f);
		Assert.Same(third, front.material.mainTexture);
		Assert.Equal(0, finished);
		Host.Run(10f);
		Assert.Same(third, front.material.mainTexture);
		Assert.Null(back.material.mainTexture);
		Assert.Equal(1, finished);

		// A single slide stays its time and a second, then the story finishes.
		view.Initialize(new List<StoryDto> { row(2, 1) }, () => finished++);
		Host.Run(2.9f);
		Assert.Equal(1, finished);
		Host.Run(0.2f);
		Assert.Equal(2, finished);
	}

	#endregion

	#region The gallery

	[Fact]
	public void GalleryShowsReachedChaptersPlaysAChapterStoryUntilATapAndClosesAChapterBack()
	{
		Load("Gallery");
		Assert.True(Find("Chapter1").activeSelf);
		Assert.True(Find("Chapter2").activeSelf);
		Assert.False(Find("Chapter3").activeSelf);

		// Chapter 1 has a story: the chapter zooms in as the screen fades, the story plays behind it.
		Click("ChapterButton1");
		GameObject chapter = Find("ChapterView");
		var story = Find<GalleryStoryView>("GalleryStoryView");
		Assert.True(chapter.activeSelf);
		Assert.True(story.gameObject.activeSelf);
		Host.Run(1.2f);
		Assert.False(chapter.activeSelf);
		Assert.Equal((Action)story.AutoPlay, story.CurrentMode);
		Host.Run(4f);
		Assert.True(story.gameObject.activeSelf);
		Tap();
		Host.Run(1.2f);
		Assert.False(story.gameObject.activeSelf);
		Assert.Null(story.CurrentMode);

		// Chapter 2 is one picture: it zooms in from its button and Close zooms it back.
		Click("ChapterButton2");
		Host.Run(0.6f);
		Assert.True(chapter.activeSelf);
		Assert.False(story.gameObject.activeSelf);
		Assert.Equal(new Vector3(6.4f, 11.36f, 1), chapter.transform.localScale);
		chapter.SendMessage("Close");
		Host.Run(0.25f);
		Assert.InRange(chapter.transform.localScale.x, 2.6f, 6.3f);
		// Opened again while it closes, it still grows to its full size.
		Click("ChapterButton2");
		Host.Run(0.6f);
		Assert.Equal(new Vector3(6.4f, 11.36f, 1), chapter.transform.localScale);
		chapter.SendMessage("Close");
		Host.Run(0.25f);
		Host.Run(0.35f);
		Assert.False(chapter.activeSelf);
	}

	#endregion

	#region Saved progress

	[Fact]
	public void ProgressIsSavedAndReadBackAfterARestart()
	{
		string folder = Path.Combine(Path.GetTempPath(), "screens-" + Guid.NewGuid().ToString("N"));
		Host.PersistentDataPath = folder;
		try
		{
			PlayerData.Operation = PlayerOperation.Synchro;
			PlayerData.Pearl = 12;
			PlayerData.ClearStage(1, 2);
			PlayerData.ReleaseStage(2);
			PlayerData.PlayStage(2);
			StageData.CurrentStage = 4;
			// No stage source is bundled: the counter can't go past it.
			Assert.Equal(-1, StageData.AddCurrentStage());
			Assert.Null(StageData.LoadStage(1));

			Host.Reset();
			Host.PersistentDataPath = folder;

			Assert.Equal(PlayerOperation.Synchro, PlayerData.Operation);
			Assert.Equal(12, PlayerData.Pearl);
			Assert.Equal(PlayerStageStatus.Clear2, PlayerData.LoadStage(1));
			Assert.Equal(PlayerStageStatus.Play, PlayerData.LoadStage(2));
			Assert.Equal(2, PlayerData.LoadCurrentStage());
			Assert.Equal(4, StageData.CurrentStage);
		}
		finally
		{
			Host.Reset();
			Directory.Delete(folder, true);
		}
	}

	#endregion

	#region Debug panels

	[Fact]
	public void DebugPanelHidesAndRemembersStageDataListsAndReleasesAndCacheShowsPearls()
	{
		PlayerData.Pearl = 7;
		Load("Map");
		Assert.Equal("7", Text("CacheText"));
		Assert.Equal("1 : None\n2 : None\n3 : None\n4 : None\n5 : None", Text("StageDataText"));
		Assert.Equal("非表示", Text("DebugActiveButtonText"));

		CacheView.Update(30);
		Host.Step();
		Assert.Equal("30", Text("CacheText"));

		Click("DebugActiveButton");
		Assert.False(Find("DebugPanel").activeSelf);
		Assert.Equal("表示", Text("DebugActiveButtonText"));
		Load("Map");
		Assert.False(Find("DebugPanel").activeSelf);
		Click("DebugActiveButton");
		Assert.True(Find("DebugPanel").activeSelf);

		// The inspector's release switch clears every listed stage with 3 stars.
		Scenes.Set(Find<StageDataView>("StageDataView"), "release", true);
		Host.Step();
		Assert.Equal("1 : Clear3\n2 : Clear3\n3 : Clear3\n4 : Clear3\n5 : Clear3", Text("StageDataText"));
		Assert.Equal(5, PlayerData.LoadCurrentStage());

		// Outside debug builds the stage list switches itself off.
		Host.IsDebugBuild = false;
		Load("Map");
		Assert.True(Find("DebugPanel").activeSelf);
		Assert.False(Find("StageDataView").activeSelf);
	}

	[Fact]
	public void PlayerImageScaleFollowsTheSliderAndIsRemembered()
	{
		Func<PlayerImageScaleAdjuster> make = () =>
		{
			var player = new GameObject("player").AddComponent<SpriteRenderer>();
			player.sprite = Sprite.Create(new Texture2D(256, 128), new Rect(0, 0, 256, 128), new Vector2(0.5f, 0.5f));
			var slider = new GameObject("slider").AddComponent<Slider>();
			slider.maxValue = 200;
			var adjuster = new GameObject("adjuster").AddComponent<PlayerImageScaleAdjuster>();
			Scenes.Set(adjuster, "sprite", player);
			Scenes.Set(adjuster, "slider", slider);
			Scenes.Set(adjuster, "rate", new GameObject("rate").AddComponent<Text>());
			Scenes.Set(adjuster, "sizeX", new GameObject("sizeX").AddComponent<Text>());
			Scenes.Set(adjuster, "sizeY", new GameObject("sizeY").AddComponent<Text>());
			Host.Step();
			return adjuster;
		};

		PlayerImageScaleAdjuster first = make();
		Assert.Equal(Vector3.one, Find("player").transform.localScale);
		Assert.Equal("100%", Text("rate"));

		// The slider's change calls Adjust.
		Find<Slider>("slider").value = 150;
		first.Adjust();
		Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), Find("player").transform.localScale);
		Assert.Equal(new[] { "150%", "X : 384", "Y : 192" }, new[] { Text("rate"), Text("sizeX"), Text("sizeY") });

		foreach (GameObject o in new[] { "player", "slider", "adjuster", "rate", "sizeX", "sizeY" }.Select(Find))
		{
			UnityEngine.Object.Destroy(o);
		}
		Host.Step();
		make();
		Assert.Equal(150, Find<Slider>("slider").value);
		Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), Find("player").transform.localScale);
	}

	#endregion
}
