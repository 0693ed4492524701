using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestSetup;
using Object = UnityEngine.Object;

/// <summary>
/// Stage play: the Game scene as the example builds it (the player, the stage, the boss), and the
/// rules they rest on: the player's moves and walls, PutManagerBase, Enemy2/5/6, the boss's approach cycle.
/// The screen maps 100 pixels to a unit around (320, 568); the play area is x -1.6..3, y -2.3..2.3.
/// </summary>
public class StagePlayTests
{
	public StagePlayTests()
	{
		Host.Reset();
		Host.Output = null;
		// A fresh start: the game plays the saved stage again.
		typeof(GameScene).GetProperty("Stage").SetValue(null, 0);
		GameScene.WorldSpeed = 1;
		MapScene.ReleaseNextStage = false;
	}

	#region Helpers

	/// <summary>Loads the Game scene of the saved current stage.</summary>
	private static void LoadGame(int stage = 1)
	{
		Scenes.Register();
		if (stage > 1)
		{
			PlayerData.ReleaseStage(stage);
		}
		UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
	}

	/// <summary>The finger pressed at a world point.</summary>
	private static void Finger(float x, float y)
	{
		Host.MousePosition = new Vector3(x * 100 + 320, y * 100 + 568, 0);
		Host.SetMouseButton(0, true);
	}

	private static bool RunUntil(Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds * 30; i++)
		{
			Host.Step();
			if (done()) { return true; }
		}
		return false;
	}

	/// <summary>Frames with the finger on the first live T, until done.</summary>
	private static bool Chase<T>(Func<bool> done, float seconds = 30) where T : Component
	{
		for (int i = 0; i < seconds * 30; i++)
		{
			T target = Object.FindObjectOfType<T>();
			if (target != null) { Finger(target.transform.position.x, target.transform.position.y); }
			Host.Step();
			if (done()) { return true; }
		}
		return false;
	}

	private static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected.x + ", " + expected.y + ", " + expected.z + " got " + actual.x + ", " + actual.y + ", " + actual.z);
	}

	private static void SetProgress(float progress)
	{
		typeof(GameScene).GetProperty("Progress").SetValue(null, progress);
	}

	private static StageDto Row(int x, int y, int damage = 10, int kind = 0)
	{
		return new StageDto { master = new StageDto.Master { Int01 = x, Int02 = y, Int03 = damage, Int04 = kind } };
	}

	/// <summary>An enemy of the stage kind at a point, with no scroll of its own (jk 0).</summary>
	private static T MakeEnemy<T>(Vector3 at, MyPlayer player, Area move, Area screen, params (string, object)[] fields) where T : EnemyBase
	{
		var enemy = new GameObject(typeof(T).Name).AddComponent<T>();
		Scenes.Set(enemy, "jk", 0f);
		foreach (var (field, value) in fields) { Scenes.Set(enemy, field, value); }
		enemy.Initialize(Row((int)(at.x * 100), (int)(at.y * 100)), player, null, move, screen);
		return enemy;
	}

	/// <summary>A player that is not playing: only its position and its move's speed (originSpeed / 100).</summary>
	private static MyPlayer StillPlayer(Vector3 at, float originSpeed = 0)
	{
		var body = new GameObject("player");
		body.SetActive(false);
		body.transform.position = at;
		var player = body.AddComponent<MyPlayer>();
		Scenes.Set(player, "originSpeed", originSpeed);
		player.ChangeMove(PlayerOperation.Follow);
		return player;
	}

	#endregion

	#region Through the Game scene

	[Fact]
	public void ThePlayerSwimsInFollowsTheFingerPicksUpIsHurtBlinksAndHeals()
	{
		LoadGame();
		Host.Run(0.5f);
		var player = Object.FindObjectOfType<MyPlayer>();
		var life = Object.FindObjectOfType<Life>();
		var image = GameObject.Find("PlayerImage");
		Assert.False(GameScene.IsPlay);
		Assert.InRange(player.transform.position.x, -3.5f, -2.5f);

		// It lands on its mark (3 units at 3 a second: within a hair of it) and play starts.
		Host.Run(0.7f);
		Assert.True(GameScene.IsPlay);
		Near(new Vector3(-1.5f, 0, 0), player.transform.position);

		Finger(2, 0.5f);
		Host.Run(1);
		Near(new Vector3(2, 0.5f, 0), player.transform.position);

		// An enemy hurts by its row's damage, once: the player blinks while invincible.
		Assert.True(Chase<Enemy1>(() => life.CurrentLife < 50));
		Assert.Equal(40, life.CurrentLife);
		Assert.Equal(0.8f, GameObject.Find("LifeGauge").GetComponent<Image>().fillAmount, 3);
		bool blinked = false;
		Chase<Enemy1>(() => { blinked |= !image.activeSelf; return false; }, 1.4f);
		Assert.True(blinked);
		Assert.Equal(40, life.CurrentLife);

		Assert.True(Chase<Star>(() => Object.FindObjectOfType<MyPlayerStar>().Count == 1));
		Assert.Equal("1", GameObject.Find("StarCount").GetComponent<Text>().text);
		Assert.Equal(1, GameScene.Star1);
		Assert.Contains("sound: Star", Host.Shown);

		// Food heals up to the maximum.
		float before = life.CurrentLife;
		Assert.True(Chase<Food>(() => Host.Shown.Contains("animator: PlayerImage SetTrigger Eat"), 10));
		Assert.Equal(Math.Min(before + 20, 50), life.CurrentLife);

		// Lava from Enemy3 hurts by the enemy's damage (a hit with no enemy in reach).
		bool lavaHit = false;
		for (int i = 0; i < 600 && !lavaHit; i++)
		{
			var lava = Object.FindObjectOfType<Lava>();
			if (lava != null) { Finger(lava.transform.position.x, lava.transform.position.y); }
			before = life.CurrentLife;
			Host.Step();
			Vector3 at = player.transform.position;
			if (life.CurrentLife < before && !Object.FindObjectsOfType<EnemyBase>().Any(e => Vector3.Distance(e.transform.position, at) < 0.8f))
			{
				lavaHit = true;
				Assert.Equal(before - 10, life.CurrentLife);
				Assert.Contains(Object.FindObjectsOfType<Lava>(), l => Vector3.Distance(l.transform.position, at) < 0.6f);
			}
		}
		Assert.True(lavaHit);
		Assert.True(player.IsAlive);
	}

	[Fact]
	public void DeathWithoutABossPlaysTheGameOverAndLeavesAfterTheGameOverTime()
	{
		LoadGame();
		Host.Run(1.2f);
		var player = Object.FindObjectOfType<MyPlayer>();
		Object.FindObjectOfType<Life>().Damage(40);

		Assert.True(Chase<Enemy1>(() => !player.IsAlive));
		float progress = GameScene.Progress;
		Assert.False(GameScene.IsPlay);
		Assert.Contains("sound: GameOver", Host.Shown);
		Assert.Contains("animator: PlayerImage SetTrigger Dead", Host.Shown);
		Assert.True(GameObject.Find("PlayerFilter") != null);

		// The game over time (3 s) after the death, back to the map.
		Host.Run(2.9f);
		Assert.Equal(progress, GameScene.Progress);
		Assert.DoesNotContain("scene: Map", Host.Shown);
		Host.Run(0.2f);
		Assert.Contains("scene: Map", Host.Shown);
		Assert.Equal(PlayerStageStatus.Play, PlayerData.LoadStage(1));
	}

	[Fact]
	public void RebornDuringTheGameOverWaitHealsAFifthAndPlaysOn()
	{
		LoadGame();
		Host.Run(1.2f);
		var player = Object.FindObjectOfType<MyPlayer>();
		var life = Object.FindObjectOfType<Life>();
		life.Damage(life.CurrentLife);
		Host.Run(1);
		float progress = GameScene.Progress;

		Object.FindObjectOfType<PlayerManager>().Reborn();
		Assert.Equal(10, life.CurrentLife);
		Finger(0, 1);
		Host.Run(3);
		Near(new Vector3(0, 1, 0), player.transform.position);
		Assert.True(GameScene.IsPlay);
		Assert.InRange(GameScene.Progress, progress + 290, progress + 300);
		Assert.DoesNotContain("scene: Map", Host.Shown);
	}

	[Fact]
	public void TheStageBringsItsRowsInScrollsFillsTheMeterAndClearsSavingStarsAndReleasingTheNext()
	{
		LoadGame();
		Host.Step();
		Scenes.Set(Object.FindObjectOfType<FriendManager>(), "damageRate", 0f);
		var player = Object.FindObjectOfType<MyPlayer>();
		var counter = Object.FindObjectOfType<MyPlayerStar>();
		var marker = GameObject.Find("DistanceMarker").transform;
		var background = GameObject.Find("Background").GetComponent<Renderer>().sharedMaterial;
		var frame = GameObject.Find("FrameTop").GetComponent<Renderer>().sharedMaterial;
		var kinds = new HashSet<string>();
		Func<bool> watch = () => { foreach (var enemy in Object.FindObjectsOfType<EnemyBase>()) { kinds.Add(enemy.GetType().Name); } return false; };

		// The first star (X 900) comes in at the right edge (4.8) when progress reaches 900 - 480.
		Assert.True(RunUntil(() => watch() || Object.FindObjectOfType<Star>() != null, 10));
		var first = Object.FindObjectOfType<Star>();
		Assert.InRange(GameScene.Progress, 420, 427);
		Assert.Equal((900 - GameScene.Progress) / 100, first.transform.position.x, 1);
		Assert.Equal(1, first.transform.position.y, 3);
		Assert.Equal(400 * GameScene.Progress / 3000, marker.localPosition.x, 2);
		Assert.Equal(Mathf.Repeat(2 * background.GetTextureOffset("_MainTex").x, 1), frame.GetTextureOffset("_MainTex").x, 3);
		Assert.True(background.GetTextureOffset("_MainTex").x > 0);

		// It scrolls with progress and is removed past the left edge, uncollected.
		RunUntil(watch, 2);
		Assert.Equal((900 - GameScene.Progress) / 100, first.transform.position.x, 1);
		Assert.True(RunUntil(() => watch() || first == null, 12));
		Assert.InRange(GameScene.Progress, 1380, 1395);

		// Each enemy row comes as its own kind; the player picks the second star.
		var stars = new List<Star>();
		bool cleared = false;
		Vector3 centre = Vector3.zero;
		float outX = 0;
		for (int i = 0; i < 30 * 25 && !Host.Shown.Contains("scene: Story"); i++)
		{
			watch();
			var star = Object.FindObjectOfType<Star>();
			if (star != null && stars.Count == 0 && star.transform.position.x < 3) { stars.Add(star); }
			if (stars.Count == 1 && stars[0] != null) { Finger(stars[0].transform.position.x, stars[0].transform.position.y); }
			else { Host.SetMouseButton(0, false); }
			Host.Step();
			if (!cleared && Host.Shown.Contains("animator: PlayerImage SetTrigger Clear"))
			{
				cleared = true;
				Assert.False(GameScene.IsPlay);
				Assert.InRange(GameScene.Progress, 3000, 3004);
				Assert.Equal(400f, marker.localPosition.x, 3);
				// A tap during the clear changes nothing.
				Finger(0, 0);
				Host.Step();
			}
			if (player != null && player.CurrentMode != null && player.CurrentMode.Method.Name == "ClearFrameOut")
			{
				centre = centre == Vector3.zero ? player.transform.localPosition : centre;
				outX = player.transform.localPosition.x;
			}
		}
		Assert.Equal(new[] { "Enemy1", "Enemy2", "Enemy3", "Enemy4", "Enemy5", "Enemy6" }, kinds.OrderBy(k => k));
		Assert.Equal(1, counter.Count);
		Assert.Equal(1, GameScene.Star2);

		// The clear swims to the centre, then out (x 5), then saves and leaves through the after-story.
		Assert.True(cleared);
		Near(new Vector3(0.7f, 0.01f, 0), centre);
		Assert.InRange(outX, 4.5f, 5);
		Assert.Contains("scene: Story", Host.Shown);
		Assert.Equal(PlayerStageStatus.Clear1, PlayerData.LoadStage(1));
		Assert.Equal(PlayerStageStatus.Release, PlayerData.LoadStage(2));
		Assert.Equal(2, PlayerData.LoadCurrentStage());
		Assert.True(MapScene.ReleaseNextStage);
	}

	[Fact]
	public void StagesThreeToFiveStartedFromTheMapPlayToTheirClear()
	{
		Scenes.Register();
		for (int stage = 3; stage <= 5; stage++)
		{
			Host.SetMouseButton(0, false);
			Host.Shown.Clear();
			GameScene.ChangeScene(stage, SceneEffectName.Fade, SceneEffectName.Fade);
			Host.Run(1.2f);
			Scenes.Set(Object.FindObjectOfType<FriendManager>(), "damageRate", 0f);
			// Up and right of the boss's lunges.
			Finger(1.5f, 1);
			Assert.True(RunUntil(() => Host.Shown.Contains("scene: Map"), 50));
			Assert.Contains("animator: PlayerImage SetTrigger Clear", Host.Shown);
			Assert.Equal(PlayerStageStatus.Release, PlayerData.LoadStage(stage + 1));
		}
	}

	[Fact]
	public void TheBossOfTheRowComesInLungesAfterTheEyeFaltersAfterAFriendlyAndEatsThePlayer()
	{
		LoadGame(2);
		Host.Step();
		var friend = Object.FindObjectOfType<FriendManager>();
		Scenes.Set(friend, "damageRate", 0f);
		var boss = Object.FindObjectOfType<BossManager>().Boss;
		var riders = Object.FindObjectsOfType<Enemy8>();
		Assert.IsType<Boss1>(boss);
		Assert.Equal("b_1", boss.name);
		Assert.Equal(4, riders.Length);
		Assert.Equal(2, riders.Count(k => k is Enemy16));
		Assert.All(riders, k => Assert.Equal(boss.transform, k.transform.parent));
		Assert.Equal(-7, boss.transform.position.x, 3);

		// The opening brings it to its idle place.
		Host.Run(1.2f);
		Finger(1.5f, 0);
		Host.Run(1);
		Assert.Equal(-3.5f, boss.transform.position.x, 3);

		// The eye warns, then it lunges to 40% of the screen and back, its riders held back meanwhile.
		var eye = boss.BossMaterial.Eye.gameObject;
		Assert.True(RunUntil(() => eye.activeSelf, 10));
		Assert.All(riders, k => Assert.False(k.IsAction));
		Assert.All(riders, k => Assert.NotEqual(boss.transform, k.transform.parent));
		var held = riders.Select(k => k.transform.position).ToArray();
		Assert.True(RunUntil(() => boss.transform.position.x > -0.65f, 3));
		Assert.False(eye.activeSelf);
		for (int i = 0; i < held.Length; i++) { Near(held[i], riders[i].transform.position); }
		Assert.True(RunUntil(() => boss.transform.position.x <= -3.5f, 3));
		Host.Step();
		Assert.All(riders, k => Assert.Equal(boss.transform, k.transform.parent));

		// A friendly makes it falter back out of the move area, then come back.
		Assert.True(Chase<Friendly>(() => boss.transform.position.x < -4, 25));
		Assert.Contains("sound: Button1", Host.Shown);
		Assert.True(RunUntil(() => boss.transform.position.x >= -3.5f, 3));

		// In the way of a lunge, its mouth kills the player at once: game over, it opens and eats, then the map.
		var player = Object.FindObjectOfType<MyPlayer>();
		Finger(1, 0);
		Assert.True(RunUntil(() => !player.IsAlive, 15));
		Assert.False(MyPlayer.Continue);
		Assert.Equal(0, player.HitBossCount);
		Assert.Contains("sound: GameOver", Host.Shown);
		Assert.Contains("animator: b_1 SetTrigger Open", Host.Shown);
		Assert.True(RunUntil(() => player == null, 8));
		Assert.Contains("animator: b_1 SetTrigger Eat", Host.Shown);
		Assert.DoesNotContain("scene: Map", Host.Shown);
		Assert.True(RunUntil(() => Host.Shown.Contains("scene: Map"), 5));

		// A death at the top edge: the player sinks to the bite point and is eaten all the same.
		Host.SetMouseButton(0, false);
		LoadGame(2);
		Host.Run(1.2f);
		player = Object.FindObjectOfType<MyPlayer>();
		Finger(1.5f, 2.25f);
		Host.Run(1);
		Assert.Equal(2.1f, player.transform.position.y, 2);
		Host.Shown.Clear();
		var life = Object.FindObjectOfType<Life>();
		life.Damage(life.CurrentLife);
		Host.Step();
		Assert.True(player.transform.position.y < 2.1f);
		Assert.True(RunUntil(() => player == null, 8));
		Assert.Contains("animator: b_1 SetTrigger Eat", Host.Shown);
		Assert.True(RunUntil(() => Host.Shown.Contains("scene: Map"), 5));
	}

	#endregion

	#region Rules

	[Fact]
	public void FollowChasesTheTapAndSynchroFollowsTheFingersMoveBothCappedAndClampedToTheArea()
	{
		var area = MakeArea(Vector3.zero, new Vector3(4, 4, 1));
		var body = new GameObject("body").AddComponent<FriendManager>();
		Host.Step();
		var follow = new MyPlayer.Follow();
		var synchro = new MyPlayer.Synchro();
		follow.Initialize(body, area, 300);
		synchro.Initialize(body, area, 300);
		float step = 3f / 30;

		// Follow: one step of Speed toward the tap (its z ignored), snapping within a step; a wall is reported.
		body.transform.position = new Vector3(0.5f, 0.5f, 0);
		Assert.False(follow.Run(new Vector3(1.5f, 1.5f, 7), Vector3.zero));
		Near(new Vector3(0.5f, 0.5f, 0) + new Vector3(1, 1, 0).normalized * step, body.transform.position);
		Assert.False(follow.Run(new Vector3(0.6f, 0.6f, 0), Vector3.zero));
		Near(new Vector3(0.6f, 0.6f, 0), body.transform.position);
		body.transform.position = new Vector3(1.97f, 1.97f, 0);
		Assert.True(follow.Run(new Vector3(3, 3, 0), Vector3.zero));
		Near(new Vector3(2, 2, 0), body.transform.position);

		// Synchro: by the finger's move since the last frame, at most a step; a still finger keeps it.
		body.transform.position = new Vector3(0.5f, 0.5f, 0);
		Assert.False(synchro.Run(new Vector3(1.05f, 1.05f, 0), new Vector3(1, 1, 0)));
		Near(new Vector3(0.55f, 0.55f, 0), body.transform.position);
		synchro.Run(new Vector3(2, 2, 0), new Vector3(1, 1, 0));
		Near(new Vector3(0.55f, 0.55f, 0) + new Vector3(1, 1, 0).normalized * step, body.transform.position);
		synchro.Run(Vector3.one, Vector3.one);
		Near(new Vector3(0.55f, 0.55f, 0) + new Vector3(1, 1, 0).normalized * step, body.transform.position);
		body.transform.position = new Vector3(1.97f, 1.97f, 0);
		Assert.True(synchro.Run(new Vector3(0.1f, 0.1f, 0), Vector3.zero));
		Near(new Vector3(2, 2, 0), body.transform.position);
		body.transform.position = new Vector3(2.5f, 0, 0);
		Assert.True(synchro.Idle());
		Near(new Vector3(2, 0, 0), body.transform.position);
		Assert.False(follow.Idle());
	}

	[Fact]
	public void PushingIntoTheAreasEdgeHurtsOncePerInvincibilitySynchroIsSavedAndTheFramePushesBack()
	{
		LoadGame();
		Host.Run(1.2f);
		var player = Object.FindObjectOfType<MyPlayer>();
		var life = Object.FindObjectOfType<Life>();
		Finger(2.9f, 0.3f);
		Host.Run(1.2f);
		Host.SetMouseButton(0, false);
		Host.Step();
		player.ChangeMove();
		Assert.Equal(PlayerOperation.Synchro, PlayerData.Operation);

		// The finger keeps pushing right (+0.2, -0.1): the right edge (x 3) hurts by wallDamage (10), then
		// not again until the 1.5 s of invincibility are over.
		Finger(-1.5f, 0);
		Host.Step();
		var hits = new List<int>();
		for (int i = 0; i < 75; i++)
		{
			Finger(-1.5f + (i / 2) * 0.1f + (i % 2 == 0 ? 0.2f : 0.1f), 0);
			float before = life.CurrentLife;
			Host.Step();
			if (life.CurrentLife < before) { hits.Add(i); }
			Assert.InRange(player.transform.position.x, 2.5f, 3f);
		}
		Assert.Equal(2, hits.Count);
		Assert.InRange(hits[1] - hits[0], 45, 47);
		Assert.Equal(30, life.CurrentLife);

		// Played again, the saved Synchro moves with the finger instead of to it.
		Host.SetMouseButton(0, false);
		UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
		Host.Run(1.2f);
		player = Object.FindObjectOfType<MyPlayer>();
		Finger(2, 1);
		Host.Run(0.5f);
		Near(new Vector3(-1.5f, 0, 0), player.transform.position);
		Finger(2.1f, 1.1f);
		Host.Run(0.5f);
		Near(new Vector3(-1.4f, 0.1f, 0), player.transform.position);

		// Below the area's top (2.3) the frame's band (Object layer, from y 2.6) pushes the air circle
		// (radius 0.5) back out, so the finger's push upward stops at 2.1 and never reaches the edge.
		Host.SetMouseButton(0, false);
		Host.Step();
		Finger(2.1f, -1);
		Host.Step();
		for (int i = 1; i <= 33; i++)
		{
			Finger(2.1f, -1 + i * 0.1f);
			Host.Step();
		}
		Assert.Equal(2.1f, player.transform.position.y, 3);
		// So does the band below (to y -2.6), pushing downward.
		for (int i = 1; i <= 45; i++)
		{
			Finger(2.1f, 2.3f - i * 0.1f);
			Host.Step();
		}
		Assert.Equal(-2.1f, player.transform.position.y, 3);
		Assert.Equal(50, Object.FindObjectOfType<Life>().CurrentLife);
	}

	[Fact]
	public void PutManagerSpawnsRowsInXOrderAsProgressReachesThemAndRemovesThemPastEitherEdge()
	{
		var stage = new GameObject("stage").transform;
		var area = MakeArea(Vector3.zero, new Vector3(4, 4, 1), stage);
		var template = new GameObject("star");
		template.SetActive(false);
		template.transform.SetParent(stage);
		var manager = new GameObject("stars").AddComponent<StarManager>();
		Scenes.Set(manager, "base", template.AddComponent<Star>());
		Scenes.Set(manager, "area", area);
		SetProgress(0);
		manager.Initialize(Row(500, 0), Row(100, 50), Row(300, 0), Row(300, -50));

		// X 100 is inside the right edge (200) at once, at x 1.
		Host.Step();
		var first = Object.FindObjectOfType<Star>();
		Assert.Single(Object.FindObjectsOfType<Star>());
		Near(new Vector3(1, 0.5f, 0), first.transform.localPosition);
		Assert.Equal(1, first.Number);

		SetProgress(150);
		Host.Step();
		Host.Step();
		var stars = Object.FindObjectsOfType<Star>();
		Assert.Equal(3, stars.Length);
		Assert.Equal(new[] { 1, 2, 3 }, stars.Select(s => s.Number));
		Assert.All(stars.Skip(1), s => Assert.InRange(s.transform.localPosition.x, 1.4f, 1.5f));
		SetProgress(300);
		Host.Step();
		Assert.Equal(4, Object.FindObjectsOfType<Star>().Length);
		Assert.Equal(2f, Object.FindObjectsOfType<Star>()[3].transform.localPosition.x, 3);

		// Scrolling left at its speed; gone past the left edge, and past the right one.
		float x = first.transform.localPosition.x;
		Host.Step();
		Assert.Equal(x - 1f / 30, first.transform.localPosition.x, 4);
		first.transform.localPosition = new Vector3(-2.01f, 0, 0);
		stars[1].transform.localPosition = new Vector3(2.01f, 0, 0);
		Host.Step();
		Host.Step();
		Assert.True(first == null && stars[1] == null);
		Assert.Equal(2, Object.FindObjectsOfType<Star>().Length);
	}

	[Fact]
	public void Enemy2WavesDownFirstAndTurnsAtTheMoveAreasEdgesNeverLeavingIt()
	{
		var move = MakeArea(Vector3.zero, new Vector3(10, 2, 1));
		var enemy = MakeEnemy<Enemy2>(Vector3.zero, null, move, null, ("time", 1f), ("move", new Vector2(300, 300)));
		var ys = new List<float>();
		for (int i = 0; i < 150; i++)
		{
			Host.Step();
			ys.Add(enemy.transform.position.y);
		}
		Assert.True(ys[0] < 0);
		Assert.All(ys, y => Assert.InRange(y, -1f, 1f));
		// At an edge time turns back, so it leaves the edge the next frame.
		int bottom = ys.FindIndex(y => y <= -1f);
		Assert.InRange(bottom, 0, 30);
		Assert.True(ys[bottom + 1] > -0.9f);
		int top = ys.FindIndex(bottom, y => y >= 1f);
		Assert.True(top > bottom);
		Assert.True(ys[top + 1] < 0.9f);
		Assert.Equal(0, enemy.transform.position.x, 4);
	}

	[Fact]
	public void Enemy5IdlesAStepTowardThePlayerOrAwayFromAnEdgeThenLaunchesLeft()
	{
		var move = MakeArea(Vector3.zero, new Vector3(10, 4, 1));
		var player = StillPlayer(new Vector3(0, 5, 0));
		Host.Step();
		var enemy = MakeEnemy<Enemy5>(new Vector3(3, 0, 0), player, move, null, ("idle", new Vector2(100, 1)), ("launch", new Vector2(200, 0.5f)));
		float x = enemy.transform.position.x;
		Assert.Equal(3 - 2f / 30 * 2, x, 4);

		// Idle: one unit toward the player's side in one second; launch: two units left in half a second.
		Host.Run(1);
		Assert.Equal(1, enemy.transform.position.y, 3);
		Assert.Equal(x, enemy.transform.position.x, 4);
		Host.Run(0.5f);
		Assert.Equal(x - 2, enemy.transform.position.x, 1);
		Host.Run(1);
		Assert.Equal(2, enemy.transform.position.y, 3);

		// At the top edge the next idle step goes down, away from it.
		Host.Run(1.5f);
		Assert.Equal(1, enemy.transform.position.y, 3);
	}

	[Fact]
	public void Enemy6WaitsForTheScreenThenTracksThePlayerItsCountOfTimesWithRestsBetween()
	{
		var move = MakeArea(Vector3.zero, new Vector3(10, 10, 1));
		var screen = MakeArea(new Vector3(0, 0, 0), new Vector3(6, 20, 1));
		var player = StillPlayer(new Vector3(5, 10, 0), 300);
		var enemy = MakeEnemy<Enemy6>(new Vector3(5, 0, 0), player, move, screen, ("tracking", 0.5f), ("pause", 0.5f), ("count", 2));
		Scenes.Set(enemy, "jk", 1f);

		// Off screen it does nothing.
		Host.Run(1);
		Near(new Vector3(5, 0, 0), enemy.transform.position);

		// On screen: 0.5 s at the player's speed (3) times its own (1) toward the player, a 0.5 s rest, again.
		enemy.transform.position = new Vector3(2, 0, 0);
		player.transform.position = new Vector3(2, 10, 0);
		Host.Run(0.6f);
		float first = enemy.transform.position.y;
		Assert.InRange(first, 1.45f, 1.65f);
		Assert.Equal(2, enemy.transform.position.x, 4);
		Host.Run(0.5f);
		Assert.Equal(first, enemy.transform.position.y, 4);
		Host.Run(0.6f);
		float second = enemy.transform.position.y;
		Assert.InRange(second - first, 1.45f, 1.65f);
		Host.Run(2);
		Assert.Equal(second, enemy.transform.position.y, 4);
	}

	[Fact]
	public void TheBossLungesOnlyOnceProgressPassesItsSpanAndNoRiderIsOutThenFaltersAndComesBack()
	{
		Scenes.Register();
		var screen = MakeArea(Vector3.zero, new Vector3(6.4f, 11.36f, 1));
		var move = MakeArea(Vector3.zero, new Vector3(8, 4.4f, 1));
		var manager = new GameObject("bosses").AddComponent<BossManager>();
		Scenes.Set(manager, "myPlayer", StillPlayer(new Vector3(1, 1, 0)));
		Scenes.Set(manager, "moveArea", move);
		Scenes.Set(manager, "screenArea", screen);
		SetProgress(0);
		manager.Initialize(new StageDto { master = new StageDto.Master { Int01 = 2, Int02 = 2, Int03 = 20 } }, new[] { Row(0, 0, 10, (int)EnemyName.Kobanzame1) }, null);
		var boss = manager.Boss;
		var rider = Object.FindObjectOfType<Enemy8>();
		var eye = boss.BossMaterial.Eye.gameObject;
		Assert.IsType<Boss2>(boss);
		Assert.Same(Resources.Load<BossParameter>("Prefabs/Boss/BossParameter2"), boss.BossParameter);

		// The opening ends at the idle place; no progress, no lunge.
		Host.Run(2.5f);
		Assert.Equal(-3.5f, boss.IdlePosition.x, 3);
		Assert.False(eye.activeSelf);

		// Progress past the span while the rider is out: the boss waits for it to come back.
		Assert.True(RunUntil(() => rider.IsAction, 2));
		SetProgress(10000);
		Assert.True(RunUntil(() => eye.activeSelf || !rider.IsAction, 5));
		Assert.False(eye.activeSelf);
		Assert.Equal(-3.5f, boss.transform.position.x, 3);
		Assert.True(RunUntil(() => eye.activeSelf, 0.2f));
		Assert.Equal(manager.transform, rider.transform.parent);

		// After the eye (1 s) it lunges to 40% of the screen (-0.64) at its speed (5) and returns (2).
		Assert.True(RunUntil(() => !eye.activeSelf, 1.1f));
		Assert.True(RunUntil(() => boss.transform.position.x >= -0.65f, 0.6f));
		Assert.Equal(-0.64f, boss.transform.position.x, 4);
		Assert.True(RunUntil(() => boss.transform.position.x <= -3.5f, 2));
		Host.Step();
		Assert.Equal(boss.transform, rider.transform.parent);

		// A falter backs it out of the move area (x -4), rests 1.5 s there, and brings it back.
		boss.PlayFalter();
		Assert.True(RunUntil(() => boss.transform.position.x < -4, 0.3f));
		float rest = boss.transform.position.x;
		Host.Run(1.4f);
		Assert.Equal(rest, boss.transform.position.x, 4);
		Assert.True(RunUntil(() => boss.transform.position.x >= -3.5f, 1));
		Assert.Equal(-3.5f, boss.transform.position.x, 4);
	}

	#endregion
}
