using UnityEngine;

/// <summary>
/// Facebookページへ
/// </summary>
public class ToFacebookPage : MonoBehaviour
{
	/// <summary>
	/// ページのURL
	/// </summary>
	[SerializeField]
	protected string url;

	/// <summary>
	/// クリック時処理
	/// </summary>
	public virtual void OnClick()
	{
		Application.OpenURL(url);
	}
}
