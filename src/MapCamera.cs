/*
 * Drives the map screen camera. After Initialize, the mode is In, which zooms and moves from the
 * full map to the current stage button over the animation time. It then alternates between Flick,
 * for one-finger or left-button drag with inertia, and Swipe, for two-finger pinch or right-button
 * zoom. After each move, AdjustCameraArea pushes the view back inside the background image's
 * bounds. The static IsTouch flag stops all modes, and an open stage dialog cancels zoom and scale
 * changes.
 */
using UnityEngine;
using System;
using Cross;

/// <summary>
/// プレイヤーのカメラ
/// </summary>
public class MapCamera : LifecycleBase
{
	#region フィールド

	[SerializeField]
	private Camera myCamera;

	[SerializeField]
	private Cross.Adjust2dCamera adjust2dCamera;

	[SerializeField]
	private StageSelectDialog stageSelectDialog;

	/// <summary>
	/// 画面サイズが画像サイズを超えないようにする比率
	/// </summary>
	[SerializeField]
	private float minimumScreenSize;

	/// <summary>
	/// フリック時の減速率
	/// </summary>
	[SerializeField]
	private float flickDecelerationRate;

	/// <summary>
	/// ピンチ押下時のズーム倍率
	/// </summary>
	[SerializeField]
	private float swipeRate;

	/// <summary>
	/// ズームアニメーションカーブ
	/// </summary>
	[SerializeField]
	private AnimationCurve inAnimationCurve;

	/// <summary>
	/// ズーム時間
	/// </summary>
	[SerializeField]
	private float inAnimationTime;

	/// <summary>
	/// フィルター
	/// </summary>
	[SerializeField]
	private UnityEngine.UI.Image filter;

	/// <summary>
	/// 最低ズーム倍率
	/// </summary>
	private float minOrthographicSize;

	/// <summary>
	/// 最大ズーム倍率
	/// </summary>
	private float maxOrthographicSize;

	/// <summary>
	/// 初期サイズ
	/// </summary>
	private Vector3 originScale;

	/// <summary>
	/// 初期ズーム
	/// </summary>
	private float originOrthographicSize;

	/// <summary>
	/// 背景
	/// </summary>
	private MeshRenderer background;

	/// <summary>
	/// ステージボタン
	/// </summary>
	private StageButton stageButton;

	/// <summary>
	/// ズーム時間
	/// </summary>
	private float _inAnimationTime;

	/// <summary>
	/// ズーム開始位置
	/// </summary>
	private Vector3 _inAnimationStart;

	/// <summary>
	/// ズーム終了位置
	/// </summary>
	private Vector3 _inAnimationTarget;

	/// <summary>
	/// フリック用一つ前のマウス座標
	/// </summary>
	private Vector2? _oldFlickPosition;

	/// <summary>
	/// フリック用移動速度
	/// </summary>
	private Vector3 _flickSpeed;

	/// <summary>
	/// スワイプ用距離
	/// </summary>
	private float? _oldSwipeDistance;

	#endregion

	#region プロパティ

	/// <summary>
	/// Static, so other objects can pause or resume camera input without a reference.
	/// </summary>
	public static bool IsTouch { get; set; }

	/// <summary>
	/// 待機
	/// </summary>
	protected override Action InitializeMode
	{
		get
		{
			// The camera starts in the In zoom animation as soon as base.Initialize runs.
			return In;
		}
	}

	/// <summary>
	/// 地図内判定
	/// </summary>
	public Vector4 Area
	{
		get
		{
			// Gives the background's edges as x = left, y = top, z = right and w = bottom. The
			// half-extents come from the texture size through adjust2dCamera, centred on the
			// background position.
			Vector2 view = adjust2dCamera.GetOrthographicSize( new Vector2( background.material.mainTexture.width, background.material.mainTexture.height ) );
			return new Vector4( background.transform.position.x - view.x, background.transform.position.y + view.y, background.transform.position.x + view.x, background.transform.position.y - view.y );
		}
	}

	public Vector3 CurrentScale
	{
		get
		{
			if ( myCamera == null ||
				originOrthographicSize == 0 )
			{
				return Vector3.zero;
			}
			// Scales the camera's child scale with zoom. For example, a starting size of 5 and a
			// current size of 10 doubles originScale. It returns zero before Initialize has set
			// originOrthographicSize, which avoids dividing by 0.
			return originScale * myCamera.orthographicSize / originOrthographicSize;
		}
	}
	#endregion

	#region メソッド

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize(StageButton stageButton, MeshRenderer background)
	{
		IsTouch = true;

		base.Initialize();

		this.stageButton = stageButton;
		this.background = background;

		// The largest zoom shows the whole background texture. The smallest is a fraction of that:
		// max 10 with minimumScreenSize 0.25 gives 10 × 0.25 × 2 = 5.
		maxOrthographicSize = adjust2dCamera.GetOrthographicSize( new Vector2( this.background.material.mainTexture.width, this.background.material.mainTexture.height ) ).y;
		minOrthographicSize = maxOrthographicSize * minimumScreenSize * 2;

		originScale = myCamera.transform.localScale;
		originOrthographicSize = myCamera.orthographicSize;

		// The In animation runs from the camera's current position to the stage button, keeping
		// the camera's own z so it does not move in depth.
		_inAnimationStart = myCamera.transform.position;
		_inAnimationTarget = stageButton.transform.position;
		_inAnimationTarget.z = myCamera.transform.position.z;

		// Starts fully zoomed out, so the zoom-in begins with the whole map in view.
		myCamera.orthographicSize = maxOrthographicSize;

		// Keeps the full duration, because In counts down the serialized inAnimationTime itself.
		_inAnimationTime = inAnimationTime;
	}

	/// <summary>
	/// フレーム毎に呼ばれる
	/// </summary>
	protected override void Update()
	{
		// タッチ可能
		if ( IsTouch == true )
		{
			// Saves scale and zoom before the mode runs, so they can be rolled back while the
			// stage dialog is open. Position changes from that frame are kept.
			Vector3 tempScale = myCamera.transform.localScale;
			float tempSize = myCamera.orthographicSize;

			base.Update();

			if ( stageSelectDialog.gameObject.activeSelf == true )
			{
				myCamera.transform.localScale = tempScale;
				myCamera.orthographicSize     = tempSize;
			}
		}
	}

	/// <summary>
	/// 登場
	/// </summary>
	private void In()
	{
		// Counts down the serialized field. _inAnimationTime keeps the total for the progress
		// ratio.
		inAnimationTime -= Time.deltaTime;
		if ( inAnimationTime <= 0 )
		{
			inAnimationTime = 0;
			myCamera.orthographicSize = minOrthographicSize;
			myCamera.transform.position = _inAnimationTarget;

			// パネルを非表示にする
			filter.gameObject.SetActive( false );

			// Opens the dialog for the newest stage only once, when a stage has just been
			// released. It clears the flag first.
			if ( MapScene.ReleaseNextStage == true )
			{
				MapScene.ReleaseNextStage = false;

				stageSelectDialog.Open( stageButton );
			}

			Switch( Flick );
		}
		else
		{
			// Turns remaining time into progress. With a total of 2 s and 0.5 s left, 1 − 0.5/2 =
			// 0.75 is fed to the curve.
			float parameter = inAnimationCurve.Evaluate( 1.0f - inAnimationTime / _inAnimationTime );

			float diffSize = (maxOrthographicSize - minOrthographicSize) * parameter;
			Vector3 diffPosition = (_inAnimationTarget - _inAnimationStart) * parameter;

			myCamera.orthographicSize      = maxOrthographicSize - diffSize;
			myCamera.transform.position    = _inAnimationStart + diffPosition;
		}
		// Keeps the camera child scale in step with the zoom on every animation frame.
		myCamera.transform.localScale = CurrentScale;

		AdjustCameraArea();
	}

	/// <summary>
	/// フリック
	/// </summary>
	private void Flick()
	{
		// A second finger or the right button hands over to Swipe. Speed is cleared so no inertia
		// carries into the zoom.
		if ( Input.GetMouseButton( 1 ) == true ||
			Input.touches.Length == 2 )
		{
			_flickSpeed = Vector3.zero;
			// The drag starts anew once one finger is left.
			_oldFlickPosition = null;

			Switch( Swipe );
		}
		else if ( Input.GetMouseButton( 0 ) == true ||
			Input.touches.Length == 1 )
		{
			if ( _oldFlickPosition != null )
			{
				// Converts the pixel drag since last frame into view units. The camera moves
				// against the drag, so the map follows the finger.
				_flickSpeed = ScreenPositionToAspectRate( (Vector2)Input.mousePosition - _oldFlickPosition.Value );
				myCamera.transform.position -= _flickSpeed;
				_flickSpeed *= flickDecelerationRate;
			}
			_oldFlickPosition = (Vector2)Input.mousePosition;
		}
		else
		{
			// With nothing pressed, the last speed keeps moving the camera and shrinks by
			// flickDecelerationRate each frame.
			myCamera.transform.position -= _flickSpeed;
			_flickSpeed *= flickDecelerationRate;
			_oldFlickPosition = null;
		}

		AdjustCameraArea();
	}

	/// <summary>
	/// スワイプ
	/// </summary>
	private void Swipe()
	{
		// Zooms by the change in distance between the two points. Spreading from 100 to 120 pixels
		// with swipeRate 0.01 lowers the orthographic size by 0.2, which zooms in.
		Action<Vector2, Vector2> swipe = (first, second) =>
		{
			float distance = Vector2.Distance( first, second );
			first = ScreenPositionToAspectRate( first );
			second = ScreenPositionToAspectRate( second );

			if ( _oldSwipeDistance != null )
			{
				float diffDistance = (distance - _oldSwipeDistance.Value) * swipeRate;
				myCamera.orthographicSize -= diffDistance;
			}
			_oldSwipeDistance = distance;
		};

		if ( Input.touches.Length > 1 )
		{
			swipe( Input.touches[0].position , Input.touches[1].position );
		}
		else if ( Input.GetMouseButton( 1 ) == true )
		{
			// With the mouse, the distance is taken from the screen origin to the cursor.
			swipe( Vector2.zero, Input.mousePosition );
		}
		else
		{
			// Resets the distance so the next pinch starts without a jump.
			_oldSwipeDistance = null;

			Switch( Flick );
		}

		// 制限
		if ( myCamera.orthographicSize > maxOrthographicSize )
		{
			myCamera.orthographicSize = maxOrthographicSize;
		}
		else if ( myCamera.orthographicSize < minOrthographicSize )
		{
			myCamera.orthographicSize = minOrthographicSize;
		}
		myCamera.transform.localScale = CurrentScale;

		AdjustCameraArea();
	}

	/// <summary>
	/// カメラの位置を調整する
	/// </summary>
	private void AdjustCameraArea()
	{
		// The view's half-width is the orthographic size times the width-to-height ratio of
		// adjust2dCamera.OrthographicSize, and its half-height is the size itself.
		Vector2 size = new Vector2( myCamera.orthographicSize * adjust2dCamera.OrthographicSize.x / adjust2dCamera.OrthographicSize.y, myCamera.orthographicSize );
		Vector4 cameraArea = new Vector4( myCamera.transform.position.x - size.x, myCamera.transform.position.y + size.y, myCamera.transform.position.x + size.x, myCamera.transform.position.y - size.y );

		// 左枠
		if ( cameraArea.x < Area.x )
		{
			// Each edge that lies past the map is shifted back by the overshoot, using the view
			// rectangle measured before any shift.
			myCamera.transform.AddPositionX( Area.x - cameraArea.x );
		}

		// 上枠
		if ( cameraArea.y > Area.y )
		{
			myCamera.transform.AddPositionY( Area.y - cameraArea.y );
		}

		// 右枠
		if ( cameraArea.z > Area.z )
		{
			myCamera.transform.AddPositionX( Area.z - cameraArea.z );
		}

		// 下枠
		if ( cameraArea.w < Area.w )
		{
			myCamera.transform.AddPositionY( Area.w - cameraArea.w );
		}
	}

	private Vector2 ScreenPositionToAspectRate(Vector2 position)
	{
		return ScreenPositionToAspectRate( position, myCamera, adjust2dCamera );
	}

	/// <summary>
	/// スクリーン座標からアスペクト比に変換
	/// </summary>
	private Vector2 ScreenPositionToAspectRate(Vector2 position, Camera camera, Adjust2dCamera adjust)
	{
		if ( camera == null ||
			adjust == null )
		{
			return Vector2.zero;
		}

		// Divides by the camera's pixel rectangle, so a zero-sized viewport returns zero instead
		// of dividing by 0.
		Vector2 pixels = ViewportRectToScreenPixel( camera );
		if ( pixels.x == 0 ||
			pixels.y == 0 )
		{
			return Vector2.zero;
		}

		Vector2 aspect = adjust.Aspect;
		// Scales pixels into aspect units. A 540-pixel move on a 1080-pixel-wide viewport with
		// aspect.x = 2 gives 2 × 540 / 1080 = 1.
		return new Vector2( aspect.x * position.x / pixels.x, aspect.y * position.y / pixels.y );
	}

	/// <summary>
	/// カメラの描画領域を画素数に変換
	/// </summary>
	/// <returns></returns>
	private Vector2 ViewportRectToScreenPixel()
	{
		return ViewportRectToScreenPixel( myCamera );
	}

	/// <summary>
	/// カメラの描画領域を画素数に変換
	/// </summary>
	/// <returns></returns>
	private Vector2 ViewportRectToScreenPixel(Camera camera)
	{
		if ( camera == null )
		{
			return Vector2.zero;
		}

		// Viewport rect width and height are fractions of the screen, so a full-screen camera
		// gives the full screen size.
		return new Vector2( Screen.width * camera.rect.width, Screen.height * camera.rect.height );
	}

	#endregion
}
