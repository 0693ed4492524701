/*
 * Tracks the current stage in PlayerPrefs under its own key, separate from PlayerData, and gives
 * stage count and loading over the Source string table. Stage numbers are 1-based against the
 * table.
 */
using UnityEngine;

public class StageData
{
	private static readonly string[] Source = new string[]
	{
	};

	/// <summary>
	/// 現在のステージキー
	/// </summary>
	private const string CurrentStageKey = "StageData.CurrentStageKey";

	/// <summary>
	/// 現在のステージ
	/// </summary>
	public static int CurrentStage
	{
		get
		{
			// Defaults to stage 1 when nothing is saved.
			return PlayerPrefs.GetInt( CurrentStageKey, 1 );
		}
		set
		{
			PlayerPrefs.SetInt( CurrentStageKey, value );
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// 現在のステージを増やす
	/// </summary>
	/// <returns>現在のステージ</returns>
	public static int AddCurrentStage()
	{
		int stage = CurrentStage;
		// At or past the last stage, it returns −1 and saves nothing. With 5 stages and current
		// stage 5, it returns −1. With current stage 4, it saves and returns 5.
		if ( StageCount <= stage )
		{
			return -1;
		}

		++stage;
		CurrentStage = stage;

		return stage;
	}

	/// <summary>
	/// ステージを読込み
	/// </summary>
	/// <param name="stage">ステージ番号</param>
	public static Stage LoadStage(int stage)
	{
		// Stage numbers are 1-based, so stage 1 reads Source[0]. A number beyond the table returns
		// null.
		if ( Source == null || Source.Length < stage )
		{
			return null;
		}

		return Deserialize( stage, Source[stage-1] );
	}

	/// <summary>
	/// ステージ数
	/// </summary>
	/// <value>The count.</value>
	public static int StageCount
	{
		get
		{
			// A null or empty table counts as zero stages.
			if ( Source == null || Source.Length <= 0 )
			{
				return 0;
			}

			return Source.Length;
		}
	}

	/// <summary>
	/// シリアライズ用
	/// </summary>
	public static Stage Deserialize(int index, string source)
	{
		// Forwards with default values for all the extra fields.
		return Deserialize( index, false, false, false, false, 0, 0, string.Empty, source );
	}

	/// <summary>
	/// シリアライズ用
	/// </summary>
	public static Stage Deserialize(int index, bool status, bool favorite, bool clear, bool @try, float rate, int myRate, string userName, string source)
	{
		// A null or empty source string gives null instead of a Stage.
		if ( string.IsNullOrEmpty( source ) )
		{
			return null;
		}

		return new Stage();
	}

	/// <summary>
	/// シリアライズ用
	/// </summary>
	public static string Serialize(Stage stage)
	{
		if ( stage == null )
		{
			return string.Empty;
		}

		return string.Empty;
	}
}
