// The start's scenes: each builder makes the GameObjects of one scene and sets their serialized fields as
// Unity's scene files would (the engine's part). Objects are made inactive, their fields set, then switched
// on in the order they were made, so Awake and OnEnable already see the fields. "Game" is in GameScene.cs.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Cross.Android;
using Cross.SQLite;

public static partial class Scenes
{
	#region 定数

	/// <summary>
	/// The bundled database's name (Assets/StreamingAssets/main.db).
	/// </summary>
	private const string DatabaseName = "main";

	#endregion

	#region フィールド

	/// <summary>
	/// Objects of the scene being built that are switched on at its end.
	/// </summary>
	private static readonly List<GameObject> toActivate = new List<GameObject>();

	#endregion

	#region 登録

	public static void Register()
	{
		Device();
		Host.RegisterScene( "Map", BuildMap );
		Host.RegisterScene( "Story", BuildStory );
		Host.RegisterScene( "Gallery", BuildGallery );
		RegisterGame();
	}

	/// <summary>
	/// Registers the "Game" scene and its prefabs (GameScene.cs).
	/// </summary>
	static partial void RegisterGame();

	/// <summary>
	/// The Cross library's objects each scene holds (CrossObjects.cs).
	/// </summary>
	static partial void CrossObjects();

	#endregion

	#region シーン

	/// <summary>
	/// The map: background, the camera with the screen's UI under it (scaled with the zoom), five stage buttons,
	/// the server's notice.
	/// </summary>
	private static void BuildMap()
	{
		Database();
		CrossObjects();

		MeshRenderer background = Make( "Background", null, 0, 0, 0, 1280 / Cross.Adjust2dCamera.PixelsPerUnit, 2272 / Cross.Adjust2dCamera.PixelsPerUnit ).AddComponent<MeshRenderer>();

		Camera camera = MakeCamera( "MapCamera" );
		GameObject cameraObject = camera.gameObject;
		Cross.Adjust2dCamera adjust = Set( cameraObject.AddComponent<Cross.Adjust2dCamera>(), "screenSize", new Vector2( 640, 1136 ) );
		MapCamera mapCamera = cameraObject.AddComponent<MapCamera>();
		Transform ui = cameraObject.transform;

		Image cameraFilter = Make( "MapCameraFilter", ui, 0, 0, 5, 6.4f, 11.36f ).AddComponent<Image>();
		Image dialogFilter = Make( "StageSelectFilter", ui, 0, 0, 4, 6.4f, 11.36f, false ).AddComponent<Image>();
		Animator lifeRecovery = Make( "LifeRecoveryDialog", ui, 0, 0, 2 ).AddComponent<Animator>();

		GameObject dialogObject = Make( "StageSelectDialog", ui, 0, 0, 3, 1, 1, false );
		StageSelectDialog dialog = dialogObject.AddComponent<StageSelectDialog>();
		Set( dialog, "indexText", Label( "StageSelectIndex", dialogObject.transform, 0, 2, "STAGE 1" ) );
		Set( dialog, "filter", dialogFilter );
		Set( dialog, "time", 0.25f );
		Set( dialog, "sceneEffectName", SceneEffectName.Fade );
		Set( dialog, "leftStar", Make( "LeftStar", dialogObject.transform, -1, 0.8f, 0 ).AddComponent<Image>() );
		Set( dialog, "centerStar", Make( "CenterStar", dialogObject.transform, 0, 1, 0 ).AddComponent<Image>() );
		Set( dialog, "rightStar", Make( "RightStar", dialogObject.transform, 1, 0.8f, 0 ).AddComponent<Image>() );
		Set( dialog, "lifeRecoveryDialogAnimator", lifeRecovery );

		Set( mapCamera, "myCamera", camera );
		Set( mapCamera, "adjust2dCamera", adjust );
		Set( mapCamera, "stageSelectDialog", dialog );
		Set( mapCamera, "minimumScreenSize", 0.25f );
		Set( mapCamera, "flickDecelerationRate", 0.9f );
		Set( mapCamera, "swipeRate", 0.01f );
		Set( mapCamera, "inAnimationCurve", AnimationCurve.EaseInOut( 0, 0, 1, 1 ) );
		Set( mapCamera, "inAnimationTime", 1.5f );
		Set( mapCamera, "filter", cameraFilter );

		// Left off: while switched on it turns map touch off (nothing in the scene switches it).
		Make( "MapCameraTouchCancel", ui, 0, 0, 6, 1, 1, false ).AddComponent<MapCameraTouchCancel>();

		GameObject cacheView = Make( "CacheView", ui, 2.4f, 5.2f, 5 );
		Set( cacheView.AddComponent<CacheView>(), "cache", Label( "CacheText", cacheView.transform, 0, 0, "0" ) );

		// Beside it, the Facebook page button: its pearl image (the first click's reward) flies to the CacheView.
		GameObject incentiveObject = Make( "ToFacebookPageIncentive", ui, 2.4f, 4.4f, 5 );
		GameObject pearl = Make( "IncentivePearl", incentiveObject.transform, 0, 0, 0 );
		pearl.AddComponent<Image>();
		ToTargetVectorAnimationVersionPearl flight = Set( pearl.AddComponent<ToTargetVectorAnimationVersionPearl>(), "target", cacheView );
		Set( flight, "time", 1f );
		ToFacebookPageIncentive incentive = incentiveObject.AddComponent<ToFacebookPageIncentive>();
		Set( incentive, "url", "https://example.com/facebook" );
		Set( incentive, "incentiveValue", 30 );
		Set( incentive, "incentiveImage", flight );
		Set( incentive, "targetPearl", cacheView );
		Set( incentive, "spawnSpan", 0.1f );

		// The server's notice for this map (its id 2 in the server's data), shown when the map opens.
		ServerDataDialogNormal notice = Make( "ServerDataDialog", null, 0, 0, 0 ).AddComponent<ServerDataDialogNormal>();
		Set( notice, "dialogId", (DialogId)2 );
		Set( notice, "onEnable", true );

		// The debug panel DebugActiveButton hides and shows; StageDataView in it switches itself off outside debug builds.
		GameObject debugPanel = Make( "DebugPanel", ui, 0, 0, 5 );
		GameObject stageDataView = Make( "StageDataView", debugPanel.transform, 0, -3, 0 );
		StageDataView view = stageDataView.AddComponent<StageDataView>();
		Set( view, "stage", 5 );
		Set( view, "text", Label( "StageDataText", stageDataView.transform, 0, 0, string.Empty ) );

		GameObject debugButton = Make( "DebugActiveButton", ui, -2.6f, 5.2f, 5 );
		debugButton.AddComponent<Image>();
		DebugActiveButton debug = debugButton.AddComponent<DebugActiveButton>();
		Set( debug, "text", Label( "DebugActiveButtonText", debugButton.transform, 0, 0, string.Empty ) );
		Set( debug, "target", new GameObject[] { debugPanel } );

		// Stage 1 at the bottom of the map, each next one further up.
		float[,] positions = { { -2, -8 }, { 1.5f, -5 }, { -1, -1 }, { 2, 3 }, { -1.5f, 7 } };
		List<StageButton> buttons = new List<StageButton>();
		for ( int i = 0; i < positions.GetLength( 0 ); ++i )
		{
			GameObject buttonObject = Make( "StageButton" + ( i + 1 ), null, positions[i, 0], positions[i, 1], -1 );
			StageButton button = buttonObject.AddComponent<StageButton>();
			Set( button, "image", buttonObject.AddComponent<Image>() );
			Set( button, "text", Label( "StageButton" + ( i + 1 ) + "Text", buttonObject.transform, 0, 0, ( i + 1 ).ToString() ) );
			Set( button, "dialog", dialog );
			Set( button, "stage", i + 1 );
			buttons.Add( button );
		}

		MapScene scene = Make( "MapScene", null, 0, 0, 0 ).AddComponent<MapScene>();
		Set( scene, "background", background );
		Set( scene, "mapCamera", mapCamera );
		Set( scene, "stageButtonList", buttons );

		Activate();
	}

	/// <summary>
	/// The story: two full-screen quads, the front one fading to show the back one.
	/// </summary>
	private static void BuildStory()
	{
		Database();
		CrossObjects();

		MakeCamera( "StoryCamera" );

		GameObject viewObject = Make( "StoryView", null, 0, 0, 0 );
		StoryView view = viewObject.AddComponent<StoryView>();
		Set( view, "frontQuad", Quad( "FrontQuad", viewObject.transform, -1 ) );
		Set( view, "backQuad", Quad( "BackQuad", viewObject.transform, 0 ) );
		Set( view, "fadeTime", 0.5f );

		Set( Make( "StoryScene", null, 0, 0, 0 ).AddComponent<StoryScene>(), "storyView", view );

		Activate();
	}

	/// <summary>
	/// The gallery: a chapter quad with its button for each story group, the chapter view (off until opened)
	/// and its story view beside it (it must outlive the chapter view, which closes at the first fade).
	/// </summary>
	private static void BuildGallery()
	{
		Database();
		CrossObjects();

		MakeCamera( "GalleryCamera" );

		Image transition = Make( "TransitionFilter", null, 0, 0, -5, 6.4f, 11.36f ).AddComponent<Image>();

		GameObject storyObject = Make( "GalleryStoryView", null, 0, 0, 0, 1, 1, false );
		GalleryStoryView story = storyObject.AddComponent<GalleryStoryView>();
		Set( story, "frontQuad", Quad( "GalleryFrontQuad", storyObject.transform, -3 ) );
		Set( story, "backQuad", Quad( "GalleryBackQuad", storyObject.transform, -2 ) );
		Set( story, "fadeRenderer", Quad( "GalleryFade", storyObject.transform, -4 ) );
		Set( story, "fadeTime", 0.5f );
		Set( story, "fadeTransitionTime", 0.5f );

		GameObject viewObject = Make( "ChapterView", null, 0, 0, -1, 6.4f, 11.36f, false );
		ChapterView view = viewObject.AddComponent<ChapterView>();
		Set( view, "view", viewObject.AddComponent<MeshRenderer>() );
		Set( view, "time", 0.5f );
		Set( view, "animationCurve", AnimationCurve.EaseInOut( 0, 0, 0.5f, 1 ) );
		Set( view, "storyView", story );

		// The button sits under its chapter quad, whose renderer it shows and hides (see ChapterButton.Update).
		ChapterButton[] buttons = new ChapterButton[3];
		for ( int i = 0; i < buttons.Length; ++i )
		{
			GameObject chapter = Make( "Chapter" + ( i + 1 ), null, 0, 3.5f - 3.5f * i, 0, 2.56f, 2.56f );
			buttons[i] = Make( "ChapterButton" + ( i + 1 ), chapter.transform, 0, 0, 0 ).AddComponent<ChapterButton>();
			buttons[i].renderer = chapter.AddComponent<MeshRenderer>();
		}

		Gallery gallery = Make( "Gallery", null, 0, 0, 0 ).AddComponent<Gallery>();
		Set( gallery, "chapterView", view );
		Set( gallery, "TransitionFilterImage", transition );
		Set( gallery, "chapterButton", buttons );

		Activate();
	}

	#endregion

	#region 部品

	/// <summary>
	/// The database manager, made once: it keeps itself across scene loads after its Start.
	/// </summary>
	private static void Database()
	{
		if ( GameObject.Find( "SingleDatabaseSQLiteManager" ) != null )
		{
			return;
		}
		UnityEngine.ScriptableObject file = UnityEngine.ScriptableObject.CreateInstance<UnityEngine.ScriptableObject>();
		file.name = DatabaseName;
		Make( "SingleDatabaseSQLiteManager", null, 0, 0, 0 ).AddComponent<SingleDatabaseSQLiteManager>().databaseFile = file;
	}

	private static Camera MakeCamera(string name)
	{
		Camera camera = Make( name, null, 0, 0, -10 ).AddComponent<Camera>();
		camera.orthographicSize = Host.ScreenHeight / Cross.Adjust2dCamera.PixelsPerUnit / 2;
		return camera;
	}

	private static MeshRenderer Quad(string name, Transform parent, float z)
	{
		return Make( name, parent, 0, 0, z, 6.4f, 11.36f ).AddComponent<MeshRenderer>();
	}

	private static Text Label(string name, Transform parent, float x, float y, string text)
	{
		Text label = Make( name, parent, x, y, 0 ).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// A new scene object under parent at a local position and scale; off until Activate (or, with
	/// active false, left off).
	/// </summary>
	private static GameObject Make(string name, Transform parent, float x, float y, float z, float scaleX = 1, float scaleY = 1, bool active = true)
	{
		GameObject gameObject = new GameObject( name );
		gameObject.SetActive( false );
		if ( parent != null )
		{
			gameObject.transform.SetParent( parent );
		}
		gameObject.transform.localPosition = new Vector3( x, y, z );
		gameObject.transform.localScale = new Vector3( scaleX, scaleY, 1 );
		if ( active )
		{
			toActivate.Add( gameObject );
		}
		return gameObject;
	}

	/// <summary>
	/// Switches the scene's objects on, parents before children.
	/// </summary>
	private static void Activate()
	{
		foreach ( GameObject gameObject in toActivate )
		{
			gameObject.SetActive( true );
		}
		toActivate.Clear();
	}

	/// <summary>
	/// Sets a serialized field, private ones of base classes too, as a scene file does.
	/// </summary>
	public static T Set<T>(T component, string field, object value)
	{
		for ( Type type = component.GetType(); type != null; type = type.BaseType )
		{
			FieldInfo info = type.GetField( field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly );
			if ( info != null )
			{
				info.SetValue( component, value );
				return component;
			}
		}
		throw new ArgumentException( component.GetType().Name + " has no field " + field );
	}

	#endregion
}
