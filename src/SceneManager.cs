/*
 * Loads the engine scene named by the Scene value's text, so Scene.Map loads the scene named Map.
 */
#region

using UnityEngine;

#endregion

/// <summary>
/// シーン切り替え。エンジンのシーンを読み込む（演出は出ていく時と入ってくる時）。
/// </summary>
public static class SceneManager
{
	#region メソッド

	/// <summary>
	/// 名前のシーンへ切り替える
	/// </summary>
	public static void ChangeScene(Scene scene, SceneEffectName @out, SceneEffectName @in)
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene( scene.ToString() );
	}

	#endregion
}
