// The start's "Game" scene and what it loads (the engine's part): the stage's objects with their serialized
// fields as Unity's scene file would set them, the enemy and boss prefabs under their Resources paths, and the
// boss parameter assets. Units: 100 pixels a world unit; the camera shows x -3.2..3.2, y -5.68..5.68 and the
// stage is the band between the frames (y -2.6..2.6).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	#region 定数

	/// <summary>
	/// The enemy kinds that have a class (Enemy1–8, 10–16; no Enemy9 exists).
	/// </summary>
	private static readonly int[] EnemyKinds = { 1, 2, 3, 4, 5, 6, 7, 8, 10, 11, 12, 13, 14, 15, 16 };

	/// <summary>
	/// Boss images and AIs (b_N, BossParameterN).
	/// </summary>
	private const int BossCount = 5;

	#endregion

	#region 登録

	static partial void RegisterGame()
	{
		Host.RegisterScene( "Game", BuildGame );

		foreach ( int kind in EnemyKinds )
		{
			Host.RegisterResource( "Prefabs/Enemy/e_" + kind, EnemyPrefab( kind ) );
		}
		for ( int i = 1; i <= BossCount; ++i )
		{
			Host.RegisterResource( "Prefabs/Boss/b_" + i, BossPrefab( i ) );
			Host.RegisterResource( "Prefabs/Boss/BossParameter" + i, BossParameterAsset( i ) );
		}
	}

	#endregion

	#region シーン

	/// <summary>
	/// The stage: camera, areas, background and frame, the item and enemy managers with their templates, the
	/// boss manager, the player with its life, star counter and colliders, the UI (meter, gauge, counter).
	/// </summary>
	private static void BuildGame()
	{
		Database();
		CrossObjects();

		Camera camera = MakeCamera( "GameCamera" );
		Transform stage = Make( "Stage", null, 0, 0, 0 ).transform;

		// Only the play area answers the tap ray; the others are on Ignore Raycast.
		Area playArea = MakeArea( "PlayArea", stage, 0.7f, 0, 4.6f, 4.6f, 0 );
		Area putArea = MakeArea( "PutArea", stage, 0, 0, 9.6f, 7f, 2 );
		Area moveArea = MakeArea( "MoveArea", stage, 0, 0, 8f, 4.4f, 2 );
		Area screenArea = MakeArea( "ScreenArea", stage, 0, 0, 6.4f, 11.36f, 2 );

		GameObject backgroundObject = Make( "Background", stage, 0, 0, 5, 6.4f, 5.2f );
		Background background = backgroundObject.AddComponent<Background>();
		Set( background, "renderer", new Renderer[] { backgroundObject.AddComponent<MeshRenderer>() } );
		Set( background, "width", 10.24f );
		Set( background, "speed", 1f );

		// The frame's bands are the stage's walls (Object layer): the player's air circle is pushed out of them.
		GameObject frameObject = Make( "Frame", stage, 0, 0, 4 );
		Frame frame = frameObject.AddComponent<Frame>();
		Set( frame, "renderer", new Renderer[] { FrameBand( "FrameTop", frameObject.transform, 2.85f ), FrameBand( "FrameBottom", frameObject.transform, -2.85f ) } );
		Set( frame, "width", 10.24f );
		Set( frame, "speed", 2f );

		// UI: 1 unit = 100 pixels under the canvas.
		Transform canvas = Make( "Canvas", null, 0, 0, -5, 0.01f, 0.01f ).transform;
		GameObject distanceObject = Make( "Distance", canvas, 0, 0, 0 );
		Distance distance = distanceObject.AddComponent<Distance>();
		Image meter = Make( "DistanceMeter", distanceObject.transform, -200, 500, 0 ).AddComponent<Image>();
		meter.rectTransform.sizeDelta = new Vector2( 400, 16 );
		Set( distance, "meter", meter );
		Set( distance, "marker", Make( "DistanceMarker", meter.transform, 0, 0, 0 ).AddComponent<Image>() );
		Image gauge = Make( "LifeGauge", canvas, -200, 540, 0 ).AddComponent<Image>();
		Text starText = Label( "StarCount", canvas, 250, 540, "0" );
		GameObject filter = Make( "PlayerFilter", canvas, 0, 0, -1, 640, 1136, false );
		filter.AddComponent<Image>();

		// Items: inactive templates the managers clone (Item layer).
		StarManager starManager = Put( Make( "StarManager", stage, 0, 0, 0 ).AddComponent<StarManager>(), Item<Star>( "Star", stage ), putArea );
		FoodManager foodManager = Put( Make( "FoodManager", stage, 0, 0, 0 ).AddComponent<FoodManager>(), Set( Item<Food>( "Food", stage ), "recovery", 20f ), putArea );
		FriendlyManager friendlyManager = Put( Make( "FriendlyManager", stage, 0, 0, 0 ).AddComponent<FriendlyManager>(), Item<Friendly>( "Friendly", stage ), putArea );

		// Player.
		GameObject playerManagerObject = Make( "PlayerManager", stage, 0, 0, 0 );
		PlayerManager playerManager = playerManagerObject.AddComponent<PlayerManager>();
		MyPlayer player = MakePlayer( playerManagerObject.transform, gauge, starText );
		Set( playerManager, "player", player );
		Set( playerManager, "camera", camera );
		Set( playerManager, "area", playArea );
		Set( playerManager, "filter", filter );
		ScaleAdjuster( canvas, player.gameObject.GetComponentsInChildren<SpriteRenderer>( true )[0] );

		// Enemies: each row's own prefab under the template's parent; the template (off) only reads X and Y.
		GameObject enemyTemplate = Make( "EnemyTemplate", stage, 0, 0, 0, 1, 1, false );
		enemyTemplate.AddComponent<Enemy4>();
		EnemyManager enemyManager = Put( Make( "EnemyManager", stage, 0, 0, 0 ).AddComponent<EnemyManager>(), enemyTemplate.GetComponent<Enemy4>(), putArea );
		Areas( enemyManager, player, putArea, moveArea, screenArea );

		BossManager bossManager = Make( "BossManager", stage, 0, 0, 0 ).AddComponent<BossManager>();
		Areas( bossManager, player, putArea, moveArea, screenArea );

		GameScene scene = Make( "GameScene", null, 0, 0, 0 ).AddComponent<GameScene>();
		Set( scene, "playerManager", playerManager );
		Set( scene, "bossManager", bossManager );
		Set( scene, "background", background );
		Set( scene, "frame", frame );
		Set( scene, "distance", distance );
		Set( scene, "starManager", starManager );
		Set( scene, "enemyManager", enemyManager );
		Set( scene, "foodManager", foodManager );
		Set( scene, "friendlyManager", friendlyManager );
		Set( scene, "worldSpeed", 1f );
		Set( scene, "gameOverTime", 3f );

		Activate();
	}

	/// <summary>
	/// The player: starts left of the screen and swims in to its opening target; a body box (hits and
	/// pickups) and an air circle (walls), each with a ColliderEvent; the image (blank, 128 x 64) that
	/// blinks; its life.
	/// </summary>
	private static MyPlayer MakePlayer(Transform manager, Image gauge, Text starText)
	{
		GameObject opening = Make( "OpeningTarget", manager, -1.5f, 0, 0 );
		GameObject playerObject = Make( "Player", manager, -4.5f, 0, 0 );
		Transform t = playerObject.transform;
		MyPlayer player = playerObject.AddComponent<MyPlayer>();

		GameObject image = Make( "PlayerImage", t, 0, 0, 0 );
		image.AddComponent<SpriteRenderer>().sprite = Sprite.Create( new Texture2D( 128, 64 ), new Rect( 0, 0, 128, 64 ), new Vector2( 0.5f, 0.5f ) );
		Animator animator = image.AddComponent<Animator>();

		GameObject body = Make( "PlayerBody", t, 0, 0, 0 );
		BoxCollider2D box = body.AddComponent<BoxCollider2D>();
		box.size = new Vector2( 0.8f, 0.4f );
		box.isTrigger = true;
		ColliderEvent bodyEvent = Set( body.AddComponent<ColliderEvent>(), "collider2D", box );

		GameObject air = Make( "PlayerAir", t, 0, 0, 0 );
		CircleCollider2D circle = Circle( air, 0.5f );
		ColliderEvent airEvent = Set( air.AddComponent<ColliderEvent>(), "collider2D", circle );

		Life life = Make( "Life", t, 0, 0, 0 ).AddComponent<Life>();
		Set( life, "maxLife", 50f );
		Set( life, "gauge", gauge );

		MyPlayerStar star = Make( "PlayerStar", t, 0, 0, 0 ).AddComponent<MyPlayerStar>();
		Set( star, "text", starText );

		Set( player, "originSpeed", 500f );
		Set( player, "opningTarget", opening );
		Set( player, "root", image );
		Set( player, "playerAnimator", animator );
		Set( player, "clearSpeed", 300f );
		Set( player, "clearCenterMoveTarget", new Vector3( 0.7f, 0.01f, 0 ) );
		Set( player, "clearFrameOutTarget", new Vector3( 5, 0.01f, 0 ) );
		Set( player, "invincible", 1.5f );
		Set( player, "invincibleAnimationSpan", 0.1f );
		Set( player, "deadSinkSpeed", 100f );
		Set( player, "life", life );
		Set( player, "myPlayerStar", star );
		Set( player, "polygonEvent", bodyEvent );
		Set( player, "circleEvent", airEvent );
		Set( player, "releaseTime", 0.2f );
		Set( player, "friendManager", playerObject.AddComponent<FriendManager>() );
		Set( player, "friendPosition", new GameObject[] { Make( "FriendPosition1", t, -0.6f, 0.4f, 0 ), Make( "FriendPosition2", t, -0.6f, -0.4f, 0 ) } );
		Set( player, "wallDamage", 10f );
		Set( player, "openingSpeed", 300f );
		return player;
	}

	#endregion

	#region プレハブ

	/// <summary>
	/// An enemy of that kind: the class's parameters, a trigger circle on the Enemy layer; Enemy3/11 hold an
	/// inactive lava template, Enemy13 its (hidden) effect.
	/// </summary>
	private static GameObject EnemyPrefab(int kind)
	{
		GameObject prefab = Host.CreatePrefab( "e_" + kind );
		prefab.layer = LayerMask.NameToLayer( "Enemy" );
		prefab.AddComponent<SpriteRenderer>();
		Circle( prefab, 0.3f );

		switch ( kind )
		{
		case 1:
			Set( Set( prefab.AddComponent<Enemy1>(), "time", 1f ), "move", 50f );
			break;
		case 2:
		case 10:
			Enemy2 wave = kind == 2 ? prefab.AddComponent<Enemy2>() : prefab.AddComponent<Enemy10>();
			Set( Set( wave, "time", kind == 2 ? 1f : 0.8f ), "move", kind == 2 ? new Vector2( 80, 40 ) : new Vector2( 60, 100 ) );
			break;
		case 3:
		case 11:
			Enemy3 volcano = kind == 3 ? prefab.AddComponent<Enemy3>() : prefab.AddComponent<Enemy11>();
			Set( volcano, "pace", kind == 3 ? 1.2f : 0.8f );
			Set( volcano, "speed", kind == 3 ? new Vector4( 50, 150, 150, 300 ) : new Vector4( 100, 200, 100, 200 ) );
			Set( volcano, "gravity", kind == 3 ? 400f : 300f );
			Set( volcano, "lava", LavaTemplate( prefab.transform ) );
			break;
		case 4:
			Set( prefab.AddComponent<Enemy4>(), "jk", 1.5f );
			break;
		case 5:
			Launcher( prefab.AddComponent<Enemy5>() );
			break;
		case 6:
		case 14:
			Enemy6 chaser = kind == 6 ? prefab.AddComponent<Enemy6>() : prefab.AddComponent<Enemy14>();
			Set( chaser, "tracking", kind == 6 ? 1f : 1.5f );
			Set( chaser, "pause", kind == 6 ? 0.8f : 0.5f );
			Set( chaser, "count", kind == 6 ? 2 : 3 );
			Set( chaser, "jk", kind == 6 ? 0.6f : 0.8f );
			break;
		case 7:
			Set( prefab.AddComponent<Enemy7>(), "jk", 0.8f );
			break;
		case 15:
			Set( prefab.AddComponent<Enemy15>(), "jk", 1.2f );
			break;
		case 8:
		case 16:
			Enemy8 kobanzame = kind == 8 ? prefab.AddComponent<Enemy8>() : prefab.AddComponent<Enemy16>();
			Set( kobanzame, "wait", kind == 8 ? 3f : 4f );
			Set( kobanzame, "speed", kind == 8 ? 300f : 400f );
			break;
		case 12:
			Set( Set( prefab.AddComponent<Enemy12>(), "time", 1f ), "scale", 40f );
			break;
		case 13:
			Enemy13 leaver = Launcher( prefab.AddComponent<Enemy13>() );
			Set( leaver, "leave", new Vector2( 300, 1 ) );
			Set( leaver, "effectDistance", 100f );
			Set( leaver, "effect", Part( "Effect", prefab.transform, 0, 0, 0 ) );
			break;
		}
		return prefab;
	}

	private static T Launcher<T>(T enemy) where T : Enemy5
	{
		Set( enemy, "idle", new Vector2( 100, 0.8f ) );
		return Set( enemy, "launch", new Vector2( 150, 0.6f ) );
	}

	/// <summary>
	/// Lava (Enemy layer): off in the prefab; Enemy3 clones it for each shot.
	/// </summary>
	private static Lava LavaTemplate(Transform enemy)
	{
		GameObject lava = Part( "Lava", enemy, 0, 0, LayerMask.NameToLayer( "Enemy" ) );
		lava.SetActive( false );
		lava.AddComponent<SpriteRenderer>();
		Circle( lava, 0.15f );
		return lava.AddComponent<Lava>();
	}

	/// <summary>
	/// The player image's scale panel under the meter: a slider (0–200 %, its On Value Changed calls
	/// Adjust), the rate and the image's size.
	/// </summary>
	private static void ScaleAdjuster(Transform canvas, SpriteRenderer image)
	{
		Transform panel = Make( "PlayerImageScaleAdjuster", canvas, 0, -500, 0 ).transform;
		Slider slider = Make( "PlayerImageScaleSlider", panel, 0, 0, 0 ).AddComponent<Slider>();
		slider.maxValue = 200;
		PlayerImageScaleAdjuster adjuster = panel.gameObject.AddComponent<PlayerImageScaleAdjuster>();
		Set( adjuster, "sprite", image );
		Set( adjuster, "slider", slider );
		Set( adjuster, "rate", Label( "PlayerImageScaleRate", panel, -250, 0, string.Empty ) );
		Set( adjuster, "sizeX", Label( "PlayerImageScaleX", panel, 150, 0, string.Empty ) );
		Set( adjuster, "sizeY", Label( "PlayerImageScaleY", panel, 250, 0, string.Empty ) );
	}

	/// <summary>
	/// A boss: starts left of the screen (the opening brings it in); its body on the Boss layer, its mouth on
	/// the Death layer, reaching out of the body's front; the BossMaterial with the animator, the eye (off),
	/// bite and delete points, four kobanzame points. The AI class is added by BossManager.
	/// </summary>
	private static GameObject BossPrefab(int image)
	{
		GameObject prefab = Host.CreatePrefab( "b_" + image );
		prefab.transform.localPosition = new Vector3( -7, 0, 0 );
		prefab.layer = LayerMask.NameToLayer( "Boss" );
		prefab.AddComponent<SpriteRenderer>();
		BoxCollider2D body = prefab.AddComponent<BoxCollider2D>();
		body.size = new Vector2( 2.3f, 2.4f );
		body.isTrigger = true;

		GameObject mouth = Part( "BossMouth", prefab.transform, 1.3f, 0, LayerMask.NameToLayer( "Death" ) );
		Circle( mouth, 0.22f );

		GameObject eye = Part( "BossEye", prefab.transform, 0.6f, 0.6f, 0 );
		eye.SetActive( false );

		BossMaterial material = prefab.AddComponent<BossMaterial>();
		Set( material, "animator", prefab.AddComponent<Animator>() );
		Set( material, "eye", eye.AddComponent<SpriteRenderer>() );
		Set( material, "bitePoint", Part( "BitePoint", prefab.transform, 1.2f, 0, 0 ) );
		Set( material, "deletePoint", Part( "DeletePoint", prefab.transform, 0.2f, 0, 0 ) );
		Set( material, "kobanzamePoint", new List<GameObject>
		{
			Part( "KobanzamePoint1", prefab.transform, 0.2f, 1.1f, 0 ),
			Part( "KobanzamePoint2", prefab.transform, 0.2f, -1.1f, 0 ),
			Part( "KobanzamePoint3", prefab.transform, 0.7f, 0.9f, 0 ),
			Part( "KobanzamePoint4", prefab.transform, 0.7f, -0.9f, 0 ),
		} );
		return prefab;
	}

	/// <summary>
	/// The AI's parameters: the opening swims 3.5 units in over 2 s; the ending crosses the screen in 4 s;
	/// a lunge every 3–5 (progress 300–500) after a 1 s eye warning, to 40% of the screen; the falter backs
	/// off at 3 units a second and rests 1.5 s. Higher AIs lunge sooner and faster.
	/// </summary>
	private static BossParameter BossParameterAsset(int ai)
	{
		BossParameter parameter = UnityEngine.ScriptableObject.CreateInstance<BossParameter1>();
		parameter.name = "BossParameter" + ai;
		parameter.opning = new AnimationCurveMove { x = AnimationCurve.EaseInOut( 0, 0, 1, 3.5f ), y = new AnimationCurve(), time = 2 };
		parameter.ending = new AnimationCurveMove { x = AnimationCurve.EaseInOut( 0, 0, 1, 10 ), y = new AnimationCurve(), time = 4 };
		parameter.approach = new BossApproachParameter
		{
			span = new Vector2( 300, 500 ) / ( 1 + ( ai - 1 ) * 0.25f ),
			eyeAnimation = new AnimationCurve( new Keyframe( 0, 0 ), new Keyframe( 0.5f, 1 ), new Keyframe( 1, 0 ) ),
			eyeTime = 1,
			range = 40,
			speed = 4 + ai - 1,
			speedUp = new Vector2( 20, 1.5f ),
			returnSpeed = 2,
		};
		parameter.falter = new BossFalterParameter { speed = 300, time = 1.5f };
		return parameter;
	}

	#endregion

	#region 部品

	/// <summary>
	/// An area: its own box collider (size = scale) on the given layer.
	/// </summary>
	private static Area MakeArea(string name, Transform parent, float x, float y, float width, float height, int layer)
	{
		GameObject areaObject = Make( name, parent, x, y, 0, width, height );
		areaObject.layer = layer;
		Area area = areaObject.AddComponent<Area>();
		Set( area, "area", areaObject.AddComponent<BoxCollider>() );
		return area;
	}

	private static Renderer FrameBand(string name, Transform frame, float y)
	{
		GameObject band = Make( name, frame, 0, y, 0, 6.4f, 0.5f );
		band.layer = LayerMask.NameToLayer( "Object" );
		band.AddComponent<BoxCollider2D>().isTrigger = true;
		return band.AddComponent<MeshRenderer>();
	}

	/// <summary>
	/// An item template (off): the element with a trigger circle on the Item layer.
	/// </summary>
	private static T Item<T>(string name, Transform stage) where T : PutElementBase
	{
		GameObject item = Make( name, stage, 0, 0, 0, 1, 1, false );
		item.layer = LayerMask.NameToLayer( "Item" );
		item.AddComponent<SpriteRenderer>();
		Circle( item, 0.3f );
		return item.AddComponent<T>();
	}

	/// <summary>
	/// A trigger circle of that radius on the object.
	/// </summary>
	private static CircleCollider2D Circle(GameObject owner, float radius)
	{
		CircleCollider2D circle = owner.AddComponent<CircleCollider2D>();
		circle.radius = radius;
		circle.isTrigger = true;
		return circle;
	}

	private static T Put<T>(T manager, PutElementBase template, Area area) where T : PutManagerBase
	{
		Set( manager, "base", template );
		return Set( manager, "area", area );
	}

	private static void Areas<T>(T manager, MyPlayer player, Area put, Area move, Area screen) where T : Component
	{
		Set( manager, "myPlayer", player );
		Set( manager, "putArea", put );
		Set( manager, "moveArea", move );
		Set( manager, "screenArea", screen );
	}

	/// <summary>
	/// A part of a prefab at a local position and layer (parented first, so it never wakes).
	/// </summary>
	private static GameObject Part(string name, Transform parent, float x, float y, int layer)
	{
		GameObject part = new GameObject( name );
		part.transform.SetParent( parent, false );
		part.transform.localPosition = new Vector3( x, y, 0 );
		part.layer = layer;
		return part;
	}

	#endregion
}
