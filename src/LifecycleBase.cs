#region

using System;
using System.Collections.Generic;
using UnityEngine;

#endregion

/// <summary>
/// モードを切り替えて動く基底クラス。
/// Update は一時停止中以外、経過時間を進めて現在のモードを実行する。
/// Pause / Resume / Finish / Clear / GameOver は追加されたライフサイクルにも伝える。
/// </summary>
public abstract class LifecycleBase : MonoBehaviour
{
	#region フィールド

	/// <summary>
	/// Initialize からの経過時間（一時停止中は進まない）
	/// </summary>
	protected float lifetime;

	/// <summary>
	/// 一時停止中か
	/// </summary>
	private bool paused;

	/// <summary>
	/// 伝達先のライフサイクル
	/// </summary>
	private readonly List<LifecycleBase> lifecycleList = new List<LifecycleBase>();

	#endregion

	#region プロパティ

	/// <summary>
	/// Initialize で切り替えるモード（既定はなし）
	/// </summary>
	protected virtual Action InitializeMode
	{
		get
		{
			return null;
		}
	}

	/// <summary>
	/// 現在のモード（なしは null）
	/// </summary>
	public Action CurrentMode
	{
		get;
		private set;
	}

	#endregion

	#region メソッド

	/// <summary>
	/// 経過時間を 0 にして InitializeMode に切り替える
	/// </summary>
	public virtual void Initialize()
	{
		lifetime = 0;
		Switch( InitializeMode );
	}

	/// <summary>
	/// 一時停止中でなければ経過時間を進め、現在のモードを実行する
	/// </summary>
	protected virtual void Update()
	{
		if ( paused )
		{
			return;
		}

		lifetime += Time.deltaTime;

		if ( CurrentMode != null )
		{
			CurrentMode();
		}
	}

	/// <summary>
	/// モードを切り替え、それまでのモードを返す
	/// </summary>
	protected virtual Action Switch(Action mode)
	{
		Action previous = CurrentMode;
		CurrentMode = mode;
		return previous;
	}

	/// <summary>
	/// モードなしに切り替える
	/// </summary>
	protected Action Switch()
	{
		return Switch( null );
	}

	/// <summary>
	/// 伝達先に加える（null は無視）
	/// </summary>
	public void AddLifecycle(LifecycleBase lifecycle)
	{
		if ( lifecycle == null )
		{
			return;
		}

		lifecycleList.Add( lifecycle );
	}

	/// <summary>
	/// 一時停止（モードも経過時間も止まる）
	/// </summary>
	public virtual void Pause()
	{
		paused = true;
		HandOn( lifecycle => lifecycle.Pause() );
	}

	/// <summary>
	/// 再開
	/// </summary>
	public virtual void Resume()
	{
		paused = false;
		HandOn( lifecycle => lifecycle.Resume() );
	}

	/// <summary>
	/// 終了
	/// </summary>
	public virtual void Finish()
	{
		HandOn( lifecycle => lifecycle.Finish() );
	}

	/// <summary>
	/// クリア
	/// </summary>
	public virtual void Clear()
	{
		HandOn( lifecycle => lifecycle.Clear() );
	}

	/// <summary>
	/// ゲームオーバー
	/// </summary>
	public virtual void GameOver()
	{
		HandOn( lifecycle => lifecycle.GameOver() );
	}

	/// <summary>
	/// 破棄されていない伝達先に伝える（破棄済みは外す）
	/// </summary>
	private void HandOn(Action<LifecycleBase> action)
	{
		lifecycleList.RemoveAll( lifecycle => lifecycle == null );

		// 伝達中に追加されても回せるよう写しを回す
		LifecycleBase[] list = lifecycleList.ToArray();
		for ( int i = 0, n = list.Length; i < n; ++i )
		{
			if ( list[i] == null )
			{
				continue;
			}

			action( list[i] );
		}
	}

	#endregion
}
