/*
 * Each test starts from a reset Host and drives frames with Host.Run and Host.Step. The lifecycle
 * tests build StageSelectDialogs whose fields are filled by Scenes.Set, then read the dialog's
 * localScale to tell whether its mode ran during a stretch of frames. The story test reads rows
 * after UseBundledDatabase. The last test calls PlayerData's stage methods in order, starting from
 * the default current stage of 1.
 */
using System.Linq;
using System.Reflection;
using Cross.SQLite;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The mode machine (LifecycleBase through StageSelectDialog), the bundled database's story rows,
/// and the saved stage statuses.
/// </summary>
public class CoreRulesTests
{
	public CoreRulesTests()
	{
		// xUnit makes a new instance for every test, so this reset runs before each one.
		Host.Reset();
	}


	/// <summary>A stage dialog growing in over one second, opened from a stage 2 button.</summary>
	private static StageSelectDialog MakeDialog(out StageButton button)
	{
		var dialog = new GameObject("dialog").AddComponent<StageSelectDialog>();
		// A one-second time: after 0.5 s of frames the first test expects a scale near 0.5.
		Scenes.Set(dialog, "time", 1f);
		Scenes.Set(dialog, "filter", new GameObject("filter").AddComponent<Image>());
		Scenes.Set(dialog, "leftStar", new GameObject("left").AddComponent<Image>());
		Scenes.Set(dialog, "centerStar", new GameObject("center").AddComponent<Image>());
		Scenes.Set(dialog, "rightStar", new GameObject("right").AddComponent<Image>());
		button = new GameObject("button").AddComponent<StageButton>();
		Scenes.Set(button, "stage", 2);
		return dialog;
	}

	private static void UseBundledDatabase()
	{
		SingleDatabaseSQLiteManager.Instance.databaseFile = new GameObject("main");
	}

	[Fact]
	public void ModesRunEachFrameStopWhilePausedAndSwitchOnTheirOwn()
	{
		var dialog = MakeDialog(out var button);
		dialog.Initialize();
		Assert.Null(dialog.CurrentMode);

		dialog.Open(button);
		Assert.NotNull(dialog.CurrentMode);
		Host.Run(0.5f);
		var half = dialog.transform.localScale.x;
		Assert.InRange(half, 0.4f, 0.6f);

		dialog.Pause();
		Host.Run(1f);
		Assert.Equal(half, dialog.transform.localScale.x);

		dialog.Resume();
		// The 0.5 s before the pause plus 0.7 s here passes that second, so the scale is exactly
		// one and a mode is still current.
		Host.Run(0.7f);
		Assert.Equal(Vector3.one, dialog.transform.localScale);
		Assert.NotNull(dialog.CurrentMode);

		// Return shrinks it away and the dialog switches itself off.
		dialog.Return();
		Host.Run(1.1f);
		Assert.False(dialog.gameObject.activeSelf);
	}

	[Fact]
	public void PauseAndResumeAreHandedOnToAddedLifecyclesSkippingNullAndDestroyed()
	{
		var parent = MakeDialog(out _);
		var child = MakeDialog(out var button);
		var gone = MakeDialog(out _);
		// Pause and Resume on the parent must pass over the null entry and the destroyed one and
		// still reach the child.
		parent.AddLifecycle(null);
		parent.AddLifecycle(child);
		parent.AddLifecycle(gone);
		Object.Destroy(gone.gameObject);
		// Unity finishes a Destroy at the end of the frame, so one frame runs before the lifecycle
		// calls.
		Host.Step();

		child.Open(button);
		Host.Run(0.3f);
		var scale = child.transform.localScale.x;
		parent.Pause();
		Host.Run(0.5f);
		Assert.Equal(scale, child.transform.localScale.x);

		parent.Resume();
		Host.Run(0.3f);
		Assert.True(child.transform.localScale.x > scale);
	}

	[Fact]
	public void StoriesLoadInOrderAndGroupByStageAndWhen()
	{
		UseBundledDatabase();

		var groups = MainDatabaseController.Story.LoadGroupBy();
		// Groups come by stage, then When. Stage 1's before rows below carry images 1 to 3, and
		// its first group here shows image 1.
		Assert.Equal(new[] { (1, 0, 1), (1, 1, 4), (2, 0, 6) },
			groups.Select(s => (s.master.Stage, s.master.When, s.master.Image)));

		var before = MainDatabaseController.Story.Load(1, GameScene.StoryBefore);
		Assert.Equal(new[] { 1, 2, 3 }, before.Select(s => s.master.Image));
		Assert.All(before, s => Assert.Equal(3, s.master.Time));
		Assert.Empty(MainDatabaseController.Story.Load(2, GameScene.StoryAfter));

		var boss = MainDatabaseController.Stage.Load(2).Single(s => s.master.Type == (int)StageType.Boss);
		Assert.Equal((1, 1, 20), (boss.master.Int01, boss.master.Int02, boss.master.Int03));
	}

	[Fact]
	public void StageStatusesOnlyMoveForwardAndReleaseRaisesTheCurrentStage()
	{
		Assert.Equal(1, PlayerData.LoadCurrentStage());

		PlayerData.PlayStage(1);
		Assert.Equal(PlayerStageStatus.Play, PlayerData.LoadStage(1));

		PlayerData.ClearStage(1, 2);
		Assert.Equal(PlayerStageStatus.Clear2, PlayerData.LoadStage(1));
		// A lower clear, a play and a release all follow Clear2 without lowering it; only
		// ClearStage(1, 3) moves it up.
		PlayerData.ClearStage(1, 1);
		PlayerData.PlayStage(1);
		PlayerData.ReleaseStage(1);
		Assert.Equal(PlayerStageStatus.Clear2, PlayerData.LoadStage(1));
		PlayerData.ClearStage(1, 3);
		Assert.Equal(PlayerStageStatus.Clear3, PlayerData.LoadStage(1));

		// Releasing 3 before 2 lifts the current stage to 3 at once, and the later release of the
		// lower stage 2 leaves it there.
		PlayerData.ReleaseStage(3);
		Assert.Equal(PlayerStageStatus.Release, PlayerData.LoadStage(3));
		Assert.Equal(3, PlayerData.LoadCurrentStage());
		PlayerData.ReleaseStage(2);
		Assert.Equal(3, PlayerData.LoadCurrentStage());
		PlayerData.PlayStage(2);
		Assert.Equal(PlayerStageStatus.Play, PlayerData.LoadStage(2));
	}
}
