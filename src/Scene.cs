/// <summary>
/// シーン名（エンジンに登録されたシーンの名前と同じ）
/// </summary>
public enum Scene
{
	Map,

	Story,

	Game,

	Gallery,
}
