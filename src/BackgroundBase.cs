using UnityEngine;
using Cross;

/// <summary>
/// 背景ベース
/// </summary>
public abstract class BackgroundBase : StageElementBase
{
	/// <summary>
	/// 描画用
	/// </summary>
	[SerializeField]
	protected new Renderer[] renderer;

	/// <summary>
	/// 画像の横幅
	/// </summary>
	[SerializeField]
	protected float width;

	/// <summary>
	/// スクロールスピード
	/// </summary>
	[SerializeField]
	protected float speed;

	/// <summary>
	/// ステージタイプを取得する
	/// </summary>
	public override StageType StageType
	{
		get
		{
			return StageType.Background;
		}
	}

	/// <summary>
	/// 画像ID
	/// </summary>
	protected abstract int[] ImageId
	{
		get;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	protected override System.Action InitializeMode
	{
		get
		{
			return Scroll;
		}
	}

	/// <summary>
	/// 画像インデックス番号
	/// </summary>
	public int Index
	{
		get;
		private set;
	}

	/// <summary>
	/// 背景を初期化する
	/// </summary>
	public override void Initialize(StageDto stageDto)
	{
		base.Initialize(stageDto);

		// Int01 of the stage master selects the background set used in the file name.
		Index = stageDto.master.Int01;

		SetTexture(Index);
	}

	/// <summary>
	/// スクロールする
	/// </summary>
	protected void Scroll()
	{
		//描画数分計算
		for (int i = 0, n = renderer.Length; i < n; i++)
		{
			// Offset advances one texture width per width/speed seconds, scaled by WorldSpeed;
			// speed 2 and width 4 wrap every 2 s. Repeat keeps it in [0,1).
			var value = Mathf.Repeat(lifetime * (speed / width) * GameScene.WorldSpeed, 1.0f);
			var offset = new Vector2(value, 0);
			SetTextureOffset(ref renderer[i], offset);
		}
	}

	/// <summary>
	/// 背景をセットする
	/// </summary>
	protected void SetTexture(int stage)
	{
		//画像ID
		int[] imageId = this.ImageId;

		//描画数分計算
		for (int i = 0, n = renderer.Length; i < n; i++)
		{
			//画像セット
			if (imageId[i] == 1)
			{
				//dファイルバイナリ取得
				TextAsset asset = Resources.Load("Image/Background/bg_" + stage + "_" + imageId[i], typeof(TextAsset)) as TextAsset;

				//テクスチャ変更
				renderer[i].material.mainTexture = asset.bytes.ToTexture2D();
			}
			else
			{
				//パスの生成
				var path = "Image/Background/bg_" + stage + "_" + imageId[i];

				//画像セット
				renderer[i].material.mainTexture = Resources.Load<Texture>(path);

				//スクロール処理
				SetTextureOffset(ref renderer[i], Vector2.zero);
				renderer[i].gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// テクスチャのオフセットを変更
	/// </summary>
	protected void SetTextureOffset(ref Renderer renderer, Vector2 offset)
	{
		// Writes the shared material, so every renderer using it scrolls together.
		renderer.sharedMaterial.SetTextureOffset("_MainTex", offset);
	}

	/// <summary>
	/// テクスチャをリサイズする
	/// </summary>
	protected void ResizeTexture(ref Renderer renderer)
	{
		Vector2 size = GetTextureSize(renderer);
		renderer.gameObject.transform.localScale = size;
	}

	/// <summary>
	/// テクスチャのPixel単位のサイズ
	/// </summary>
	protected Vector2 GetTextureSize(Renderer renderer)
	{
		// Pixels to world units at 100 per unit; a 1024x256 texture gives 10.24 by 2.56.
		return new Vector2(renderer.sharedMaterial.mainTexture.width, renderer.sharedMaterial.mainTexture.height) / 100;
	}
}
