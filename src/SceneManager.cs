#region

using UnityEngine;

#endregion

/// <summary>
/// シーン切り替え。演出を覚えてエンジンのシーンを読み込む。
/// </summary>
public static class SceneManager
{
	#region プロパティ

	/// <summary>
	/// 直近の切り替えで出ていく時の演出
	/// </summary>
	public static SceneEffectName Out { get; private set; }

	/// <summary>
	/// 直近の切り替えで入ってくる時の演出
	/// </summary>
	public static SceneEffectName In { get; private set; }

	#endregion

	#region メソッド

	/// <summary>
	/// 名前のシーンへ切り替える
	/// </summary>
	public static void ChangeScene(Scene scene, SceneEffectName @out, SceneEffectName @in)
	{
		Out = @out;
		In = @in;

		UnityEngine.SceneManagement.SceneManager.LoadScene( scene.ToString() );
	}

	#endregion
}
