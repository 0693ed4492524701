/*
 * Plays a chapter's story picture as a panel that grows out of the clicked button. Open records
 * the button's transform as the start and the panel's own resting transform as the end. Update
 * then runs whichever step function is stored in _update each frame. OpenUpdate runs the curve
 * forward, while Close and CloseUpdate run it backward. CloseFinish hides the panel and puts it
 * back at its resting pose, so the next Open reads the full-size end values again. When the
 * chapter has more than one story entry, a GalleryStoryView plays over the panel.
 */
using System;
using System.Collections.Generic;
using Cross;
using UnityEngine;

/// <summary>
/// チャプター画面
/// </summary>
public class ChapterView : MonoBehaviour
{
	/// <summary>
	/// 表示面
	/// </summary>
	[SerializeField]
	private Renderer view;

	/// <summary>
	/// 移動にかかる時間
	/// </summary>
	[SerializeField]
	private float time;

	/// <summary>
	/// アニメーションカーブ
	/// </summary>
	[SerializeField]
	private AnimationCurve animationCurve;

	/// <summary>
	/// ストーリー画面
	/// </summary>
	[SerializeField]
	private GalleryStoryView storyView;

	/// <summary>
	/// 元になるTransform情報
	/// </summary>
	private Renderer _target;

	/// <summary>
	/// 更新関数
	/// </summary>
	private Action _update;

	/// <summary>
	/// 経過時間
	/// </summary>
	private float _time;

	/// <summary>
	/// 移動元座標
	/// </summary>
	private Vector3 _fromPosition;

	/// <summary>
	/// 移動先座標
	/// </summary>
	private Vector3 _toPosition;

	/// <summary>
	/// 移動元拡大率
	/// </summary>
	private Vector3 _fromScale;

	/// <summary>
	/// 移動先拡大率
	/// </summary>
	private Vector3 _toScale;

	/// <summary>
	/// ストーリーデータ
	/// </summary>
	public List<StoryDto> StoryData
	{
		get;
		private set;
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	private void Update()
	{
		if (_update == null)
		{
			return;
		}

		_update();
	}

	/// <summary>
	/// 画面を開く
	/// </summary>
	public void Open(int index, Renderer target, List<StoryDto> storyData)
	{
		// A story that is still playing blocks opening another chapter.
		if (storyView.CurrentMode != null)
		{
			return;
		}

		// Opened again while it still moves: it first comes back to rest, so the full-size pose
		// below is read at rest and the timer starts from 0.
		if (_update != null)
		{
			CloseFinish();
		}

		SoundManager.PlaySe(Se.Button1);

		this.StoryData = storyData;
		this._target = target;

		int[] ids = new int[] { 1, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 21 };
		// index is 1-based and must fall within the twelve entries; for example, index 3 loads
		// "Image/Story/st_11".
		int id = ids[index - 1];

		var textAsset = Resources.Load("Image/Story/st_" + id, typeof(TextAsset)) as TextAsset;
		view.material.mainTexture = textAsset.bytes.ToTexture2D();
		this._toPosition = this.transform.position;
		this._fromPosition = target.transform.position;
		this._fromPosition.z = this.transform.position.z;
		this.transform.position = this._fromPosition;

		_toScale = Vector3.zero;
		this._toScale = this.transform.localScale;
		this._fromScale = target.transform.localScale;

		this.transform.localScale = this._fromScale;

		view.material.color = new Color(view.material.color.r, view.material.color.g, view.material.color.b, 0.0f);

		this.gameObject.SetActive(true);
		this._update = OpenUpdate;

		if (StoryData != null)
		{
			if (StoryData.Count > 1)
			{
				storyView.gameObject.SetActive(true);
				// CloseFinish is passed as the story view's fade-interval callback, so the panel
				// is hidden at the moment the story's first fade-out reaches full black.
				storyView.Initialize(StoryData, CloseFinish, () =>
				{
					storyView.gameObject.SetActive(false);
				});
			}
		}
	}

	/// <summary>
	/// 開く処理
	/// </summary>
	private void OpenUpdate()
	{
		_time += Time.deltaTime;

		// The curve is sampled at elapsed seconds, not at a 0 to 1 fraction, so its time axis has
		// to span the length set in time; the sample is used both as the interpolation factor and
		// as the picture's alpha.
		float evaluate = this.animationCurve.Evaluate(_time);

		this.transform.position = _fromPosition + (_toPosition - _fromPosition) * evaluate;
		this.transform.localScale = _fromScale + (_toScale - _fromScale) * evaluate;
		view.material.color = new Color(view.material.color.r, view.material.color.g, view.material.color.b, evaluate);

		// The final pose and alpha are set exactly, since the last frame's sample can overshoot or
		// fall short of the end values.
		if (time <= _time)
		{
			_time = time;
			_update = null;
			this.transform.position = _toPosition;
			this.transform.localScale = _toScale;
			view.material.color = new Color(view.material.color.r, view.material.color.g, view.material.color.b, 1.0f);
		}
	}

	/// <summary>
	/// 画面を閉じる
	/// </summary>
	public void Close()
	{
		// Close is ignored while any animation runs, including the opening one.
		if (_update != null)
		{
			return;
		}

		SoundManager.PlaySe(Se.Button1);

		// Closing starts the timer at the full duration and counts down, which replays the opening
		// curve in reverse.
		_time = time;
		_update = CloseUpdate;
	}

	/// <summary>
	/// 閉じる処理
	/// </summary>
	private void CloseUpdate()
	{
		_time -= Time.deltaTime;

		float evaluate = this.animationCurve.Evaluate(_time);

		this.transform.position = _fromPosition + (_toPosition - _fromPosition) * evaluate;
		this.transform.localScale = _fromScale + (_toScale - _fromScale) * evaluate;
		view.material.color = new Color(view.material.color.r, view.material.color.g, view.material.color.b, evaluate);

		if (_time <= 0.0f)
		{
			CloseFinish();
		}
	}

	/// <summary>
	/// 閉じ終わった時の処理
	/// </summary>
	private void CloseFinish()
	{
		this._time = 0;
		this._update = null;
		this.transform.position = _fromPosition;
		this.transform.localScale = _fromScale;
		view.material.color = new Color(view.material.color.r, view.material.color.g, view.material.color.b, 0.0f);
		this.gameObject.SetActive(false);
		view.material.mainTexture = null;
		GC.Collect();
		Resources.UnloadUnusedAssets();

		// After hiding, the transform returns to the resting pose rather than the button's, so the
		// next Open reads full size as its target.
		this.transform.position = _toPosition;
		this.transform.localScale = _toScale;
	}
}
