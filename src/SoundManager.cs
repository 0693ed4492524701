/*
 * Plays sound effects and BGM through two AudioSources that are created on first use and attached
 * to one GameObject kept across scene loads. Clips load from Resources by enum name each time they
 * are played.
 */
#region

using UnityEngine;

#endregion

/// <summary>
/// 効果音
/// </summary>
public enum Se
{
	BossEat,

	Damage1,

	Button1,

	StorySlide,

	Star,

	GameOver,
}

/// <summary>
/// BGM
/// </summary>
public enum Bgm
{
	top_main,
}

/// <summary>
/// 音の再生。初回使用時にシーンをまたぐ AudioSource を作り、Resources/Sound の音を鳴らす。
/// </summary>
public static class SoundManager
{
	#region フィールド

	/// <summary>
	/// AudioSource を持つシーンをまたぐオブジェクト
	/// </summary>
	private static GameObject root;

	private static AudioSource seSource;

	private static AudioSource bgmSource;

	#endregion

	#region プロパティ

	/// <summary>
	/// BGM の音量（0〜1）。PlayBgm で 1 に戻る
	/// </summary>
	public static float BgmVolume
	{
		get { return BgmSource.volume; }
		// The value is clamped, so 1.5 is stored as 1 and -0.2 as 0.
		set { BgmSource.volume = Mathf.Clamp01( value ); }
	}

	private static AudioSource SeSource
	{
		get
		{
			// In Unity, == null is also true for a destroyed component, so a destroyed source is
			// created again.
			if ( seSource == null )
			{
				seSource = AddSource();
			}
			return seSource;
		}
	}

	private static AudioSource BgmSource
	{
		get
		{
			if ( bgmSource == null )
			{
				bgmSource = AddSource();
			}
			return bgmSource;
		}
	}

	#endregion

	#region メソッド

	/// <summary>
	/// 効果音を鳴らす（重ねて鳴る）
	/// </summary>
	public static void PlaySe(Se se)
	{
		// The path uses the enum name, so Se.Star loads Sound/Se/Star.
		AudioClip clip = Resources.Load<AudioClip>( "Sound/Se/" + se );
		SeSource.PlayOneShot( clip );
	}

	/// <summary>
	/// BGM を切り替えて鳴らす
	/// </summary>
	public static void PlayBgm(Bgm bgm, bool loop)
	{
		AudioSource source = BgmSource;
		source.clip = Resources.Load<AudioClip>( "Sound/Bgm/" + bgm );
		source.loop = loop;
		// Resetting to 1 undoes a fade left by GameScene.DiminuendoBgm.
		source.volume = 1;
		source.Play();
	}

	private static AudioSource AddSource()
	{
		if ( root == null )
		{
			root = new GameObject( "SoundManager" );
			Object.DontDestroyOnLoad( root );
		}
		return root.AddComponent<AudioSource>();
	}

	#endregion
}
