/*
 * Plays a slide story on two quads. The front shows the current page and the back holds the next
 * one. AutoPlay waits each page's time, Fade lowers the front alpha to reveal the back, and
 * NextPage moves the back texture to the front and loads the following image into the back. When
 * no next page remains, AutoPlay stops the modes and calls the finish callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cross;

public class StoryView : LifecycleBase
{
	#region フィールド

	[SerializeField]
	protected Renderer frontQuad;

	[SerializeField]
	protected Renderer backQuad;

	/// <summary>
	/// Seconds one fade between pages takes.
	/// </summary>
	[SerializeField]
	protected float fadeTime;

	/// <summary>
	/// 終了時
	/// </summary>
	protected Action _finish;

	/// <summary>
	/// ページがあるかどうか
	/// </summary>
	protected bool _isComplete = false;

	/// <summary>
	/// 手動の切り替え
	/// </summary>
	protected bool _toggle = false;

	/// <summary>
	/// ストーリー番号
	/// </summary>
	protected int _index = 0;

	/// <summary>
	/// 時間
	/// </summary>
	protected float _time = 0.0f;

	/// <summary>
	/// フェード時間
	/// </summary>
	protected float _fadeTime = 0.0f;

	/// <summary>
	/// 表示させるアルファ
	/// </summary>
	protected float _alpha = 0;

	#endregion

	#region プロパティ

	/// <summary>
	/// ストーリーデータ
	/// </summary>
	protected List<StoryDto> StoryData { get; set; }

	/// <summary>
	/// フロント画像のアルファ
	/// </summary>
	public virtual float FrontAlpha
	{
		// The alpha is kept in a field, and the getter does not read the material.
		get
		{
			return _alpha;
		}

		set
		{
			_alpha = value;
			// Changes only alpha, keeping the material's colour.
			frontQuad.material.color = new Color( frontQuad.material.color.r, frontQuad.material.color.g, frontQuad.material.color.b, _alpha );
		}
	}

	/// <summary>
	/// バック画像のアルファ
	/// </summary>
	public virtual float BackAlpha
	{
		get
		{
			// Unlike FrontAlpha, this reads alpha straight from the material.
			return backQuad.material.color.a;
		}

		set
		{
			backQuad.material.color = new Color( backQuad.material.color.r, backQuad.material.color.g, backQuad.material.color.b, value );
		}
	}

	#endregion

	#region メソッド

	public virtual void Initialize(List<StoryDto> storyData, Action finish)
	{
		// Must run before Switch, so the mode machinery is set up.
		base.Initialize();

		SoundManager.PlayBgm( Bgm.top_main, true );

		// SE
		SoundManager.PlaySe( Se.StorySlide );

		// Resets all progress, so the view can be started again with new data.
		_finish = finish;
		StoryData = storyData;
		_isComplete = false;
		_toggle = false;
		_index = 0;
		_time = 0.0f;
		_fadeTime = 0.0f;
		_alpha = 0;

		// ページチェンジ
		_isComplete = NextPage();

		// 自動再生
		Switch( AutoPlay );
	}

	/// <summary>
	/// 自動再生
	/// </summary>
	public virtual void AutoPlay()
	{
		// Counts down the current page's display time, set by NextPage.
		_time -= Time.deltaTime;
		if ( _time <= 0 )
		{
			// 終了
			if ( _isComplete == true )
			{
				// Clears the mode before calling finish, so no further frames run this view's
				// modes.
				Switch( null );
				if ( _finish != null )
				{
					_finish();
				}
			}
			else
			{
				// Starts the fade with full time. The slide sound plays once per page change.
				_fadeTime = fadeTime;
				// SE
				SoundManager.PlaySe( Se.StorySlide );
				Switch( Fade );
			}
		}
	}

	/// <summary>
	/// フェードアウト
	/// </summary>
	protected virtual void Fade()
	{
		_fadeTime -= Time.deltaTime;
		if ( _fadeTime <= 0 )
		{
			FrontAlpha = 0;

			// The slide now shown stays its time; AutoPlay then finishes after the last.
			_isComplete = NextPage();
			Switch( AutoPlay );
		}
		else
		{
			// Alpha falls linearly with the time left. With fadeTime 0.5 and 0.25 s left, the
			// alpha is 0.5.
			FrontAlpha = _fadeTime / fadeTime;
		}
	}

	/// <summary>
	/// 次のページ
	/// </summary>
	/// <returns></returns>
	protected virtual bool NextPage()
	{
		// ストーリーページがない場合
		if ( StoryData == null ||
			StoryData.Count <= _index )
		{
			// With no data or no page left, it reports completion at once.
			return true;
		}

		StoryDto story = StoryData[_index];

		// The page after this one, if any, is loaded into the back quad in advance.
		StoryDto nextStory = _index + 1 < StoryData.Count ? StoryData[_index + 1] : null;

		_time = story.master.Time;
		if ( _index == 0 )
		{
			// The first page stays one extra second.
			_time += 1;
		}

		// 画像切り替え
		if ( _index == 0 )
		{
			// Images are loaded as byte assets and turned into textures. Only the first page loads
			// its own image; later pages take the texture already preloaded on the back quad.
			TextAsset textAsset = Resources.Load( GetTexturePath( story.master.Image ), typeof( TextAsset ) ) as TextAsset;
			frontQuad.material.mainTexture = textAsset.bytes.ToTexture2D();
		}
		else
		{
			frontQuad.material.mainTexture = backQuad.material.mainTexture;
		}
		// The front is made fully opaque again, covering the back's newly loaded next image.
		FrontAlpha = 1;

		// バック画像の変更
		if ( nextStory == null )
		{
			// With no next page, the back is cleared, which also ends the story by the check
			// below.
			backQuad.material.mainTexture = null;
		}
		else
		{
			// 切り替え
			TextAsset nextTextAsset = Resources.Load( GetTexturePath( nextStory.master.Image ), typeof( TextAsset ) ) as TextAsset;
			backQuad.material.mainTexture = nextTextAsset.bytes.ToTexture2D();
		}

		// Runs a collection and unloads unused assets, so the textures dropped by this swap can be
		// freed.
		System.GC.Collect();
		Resources.UnloadUnusedAssets();

		_index++;

		// Returns true once the index passes the last page or no next image was loaded. Either
		// way, the page now shown is the last.
		return StoryData.Count <= _index || backQuad.material.mainTexture == null;
	}

	protected virtual string GetTexturePath(int image)
	{
		// Builds the resource path from the image number, for example 3 gives "Image/Story/st_3".
		return "Image/Story/st_" + image;
	}
	#endregion
}
