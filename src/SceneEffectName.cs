/// <summary>
/// シーン切り替えの演出
/// </summary>
public enum SceneEffectName
{
	/// <summary>
	/// フェード
	/// </summary>
	Fade,
}
