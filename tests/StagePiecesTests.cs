using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestSetup;

/// <summary>
/// Life, Lava and the kobanzame (Enemy8), driven through the engine's frames.
/// </summary>
public class StagePiecesTests
{
	public StagePiecesTests()
	{
		Host.Reset();
	}

	[Fact]
	public void LifeTakesDamageRecoversUpToMaxAndDiesOnce()
	{
		var body = new GameObject("life");
		var life = body.AddComponent<Life>();
		var gauge = new GameObject("gauge").AddComponent<Image>();
		Scenes.Set(life, "maxLife", 100f);
		Scenes.Set(life, "gauge", gauge);
		var deaths = 0;
		life.Initialize(() => deaths++);

		life.Damage(30);
		Assert.Equal(70, life.CurrentLife);
		Assert.Equal(0.7f, gauge.fillAmount, 3);

		life.Recovery(50);
		Assert.Equal(100, life.CurrentLife);

		life.Damage(150);
		life.Damage(10);
		life.InstantDeath();
		Assert.Equal(0, life.CurrentLife);
		Assert.Equal(1, deaths);

		// Reborn's recovery makes it mortal again.
		life.Recovery(20);
		life.InstantDeath();
		Assert.Equal(2, deaths);
	}

	[Fact]
	public void LavaFallsWithGravityAndIsRemovedOutsideItsArea()
	{
		var area = MakeArea(Vector3.zero, new Vector3(10, 10, 1));
		var lava = new GameObject("lava").AddComponent<Lava>();
		lava.Initialize(new Vector2(1, 2), 4, area, 5);
		Assert.Equal(5f, lava.Damage);

		Host.Run(0.5f);
		var top = lava.transform.position.y;
		Assert.InRange(top, 0.4f, 0.6f);
		Assert.InRange(lava.transform.position.x, 0.45f, 0.55f);

		Host.Run(0.5f);
		Assert.True(lava.transform.position.y < top);
		Assert.True(lava != null);

		// y = 2t - 2t² passes the bottom edge (-5) at about 2.16 s.
		Host.Run(1.5f);
		Assert.True(lava == null);
	}

	[Fact]
	public void KobanzameLungesAtThePlayerAndReturnsToItsPlaceOnTheBoss()
	{
		var boss = new GameObject("boss");
		boss.transform.position = new Vector3(5, 0, 0);
		var player = new GameObject("player");
		player.SetActive(false);
		player.transform.position = new Vector3(1, 1, 0);
		var myPlayer = player.AddComponent<MyPlayer>();

		var enemy = new GameObject("kobanzame").AddComponent<Enemy8>();
		Scenes.Set(enemy, "wait", 1f);
		Scenes.Set(enemy, "speed", 200f);
		var dto = new StageDto { master = new StageDto.Master { Int03 = 10, Int04 = (int)EnemyName.Kobanzame1 } };
		enemy.Initialize(dto, myPlayer, null, null, null);
		enemy.transform.SetParent(boss.transform);
		enemy.transform.position = new Vector3(5, 1, 0);
		enemy.InitializePosition = enemy.transform.localPosition;

		// Riding: no drift while it waits.
		Host.Run(0.9f);
		Assert.False(enemy.IsAction);
		Assert.Equal(5f, enemy.transform.position.x, 3);

		// Lunges toward the player at 2 units a second.
		Host.Run(1.2f);
		Assert.True(enemy.IsAction);
		Assert.InRange(enemy.transform.position.x, 2.6f, 3.4f);

		// The boss moves meanwhile; it comes back to its place on the boss.
		boss.transform.position = new Vector3(6, 0, 0);
		Host.Run(3f);
		Assert.True(enemy.IsAction);
		Host.Run(1f);
		Assert.False(enemy.IsAction);
		Assert.Equal(new Vector3(6, 1, 0), enemy.transform.position);
	}
}
