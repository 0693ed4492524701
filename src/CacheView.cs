/*
 * Shows the player's pearl count in a UI text. The count is read when enabled, and the static
 * Update(int) can change it later. Each frame the label is redrawn only when the value has
 * changed.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// キャッシュ
/// </summary>
public class CacheView : MonoBehaviour
{
	#region フィールド

	[SerializeField]
	private Text cache;

	private int _cacheOld;

	/// <summary>
	/// Static, so a call to Update(int) reaches whichever view is showing.
	/// </summary>
	private static int _cache;

	private static Action<int> _update;

	#endregion

	#region メソッド

	/// <summary>
	/// アクティブになった際に呼ばれる
	/// </summary>
	private void OnEnable()
	{
		_cache = PlayerData.Pearl;
		_cacheOld = _cache;
		cache.text = _cache.ToString();
	}

	/// <summary>
	/// フレームの更新が呼ばれる
	/// </summary>
	private void Update()
	{
		// Skips rewriting the text when nothing changed since the last frame.
		if ( _cacheOld == _cache )
		{
			return;
		}
		_cacheOld = _cache;
		cache.text = _cache.ToString();
	}

	/// <summary>
	/// キャッシュを更新
	/// </summary>
	/// <param name="cache">キャッシュ</param>
	public static void Update(int cache)
	{
		_cache = cache;
	}

	#endregion
}
