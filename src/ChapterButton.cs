using System;
using Cross;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// チャプター選択ボタン
/// </summary>
[ExecuteInEditMode]
public class ChapterButton : MonoBehaviour, IPointerClickHandler
{
	/// <summary>
	/// 本体
	/// </summary>
	public Renderer renderer;

	/// <summary>
	/// チャプター画像
	/// </summary>
	private TextAsset textAsset;

	/// <summary>
	/// クリック時のコールバック通知
	/// </summary>
	private Action<int> onClick;

	/// <summary>
	/// チャプター番号
	/// </summary>
	public int Index
	{
		get;
		private set;
	}

	/// <summary>
	/// クリック時のコールバック通知
	/// </summary>
	public Action<int> OnClick
	{
		get;
		private set;
	}

	/// <summary>
	/// 更新する
	/// </summary>
	[SerializeField]
	private bool update;

	/// <summary>
	/// 初期化処理
	/// </summary>
	public void Initialize(int index, Action<int> onClick)
	{
		this.Index = index;
		this.OnClick = onClick;

		// Loads "Image/Gallery/chapter_" plus the 1-based index as raw bytes in a TextAsset and
		// decodes them into a texture.
		var textAsset = Resources.Load("Image/Gallery/chapter_" + Index, typeof(TextAsset)) as TextAsset;
		renderer.material.mainTexture = textAsset.bytes.ToTexture2D();
	}

	/// <summary>
	/// クリック時の処理
	/// </summary>
	public void OnPointerClick(PointerEventData eventData)
	{
		if (this.OnClick == null)
		{
			return;
		}

		this.OnClick(Index);
	}

	/// <summary>
	/// 毎フレーム更新
	/// </summary>
	private void Update()
	{
		if (update)
		{
			update = false;
			// The inspector toggle rebinds renderer to the parent's Renderer once, then clears
			// itself; with ExecuteInEditMode this also works in the editor.
			renderer = this.transform.parent.gameObject.GetComponent<Renderer>();
		}
	}
}
