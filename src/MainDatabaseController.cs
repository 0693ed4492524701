/*
 * Reads story and stage rows from the one SQLite database held by SingleDatabaseSQLiteManager,
 * opening it on first use. Each table class owns its SQL and a converter from the current result
 * row to a DTO, and passes both to Query. Query prepares the statement, binds integer parameters
 * in order, converts every row, and finalizes the statement once it is prepared.
 */
#region

using System;
using System.Collections.Generic;
using Community.CsharpSqlite;
using Cross.SQLite;

#endregion

/// <summary>
/// メインデータベース（story / stage テーブル）の読込み
/// </summary>
public static class MainDatabaseController
{
	#region 定数

	/// <summary>
	/// データベースの名前（Open のエラー表示用）
	/// </summary>
	private const string DatabaseName = "main" + SingleDatabaseSQLiteManager.DatabaseFileExtension;

	#endregion

	#region クラス

	/// <summary>
	/// story テーブル
	/// </summary>
	public static class Story
	{
		/// <summary>
		/// The column order here fixes the indexes read in ToStoryDto, and when is quoted because
		/// WHEN is an SQL keyword.
		/// </summary>
		private const string Columns = "stage, \"when\", time, image";

		/// <summary>
		/// ステージとタイミングのストーリーを順に読込む
		/// </summary>
		public static List<StoryDto> Load(int stage, int when)
		{
			return Query( "SELECT " + Columns + " FROM story WHERE stage = ? AND \"when\" = ? ORDER BY rowid", ToStoryDto, stage, when );
		}

		/// <summary>
		/// （stage, when）ごとの先頭の行を順に読込む
		/// </summary>
		public static List<StoryDto> LoadGroupBy()
		{
			// The subquery keeps the lowest rowid of each (stage, when) pair: rowids 1 and 2 for
			// stage 1 before and rowid 3 for stage 1 after give rows 1 and 3.
			return Query( "SELECT " + Columns + " FROM story WHERE rowid IN ( SELECT MIN( rowid ) FROM story GROUP BY stage, \"when\" ) ORDER BY stage, \"when\"", ToStoryDto );
		}

		private static StoryDto ToStoryDto(Sqlite3.Vdbe stmt)
		{
			return new StoryDto
			{
				master = new StoryDto.Master
				{
					Stage = Sqlite3.sqlite3_column_int( stmt, 0 ),
					When = Sqlite3.sqlite3_column_int( stmt, 1 ),
					Time = Sqlite3.sqlite3_column_int( stmt, 2 ),
					Image = Sqlite3.sqlite3_column_int( stmt, 3 ),
				},
			};
		}
	}

	/// <summary>
	/// stage テーブル
	/// </summary>
	public static class Stage
	{
		/// <summary>
		/// ステージの全要素を読込む
		/// </summary>
		public static List<StageDto> Load(int stage)
		{
			return Query( "SELECT type, int01, int02, int03, int04 FROM stage WHERE stage = ? ORDER BY rowid", ToStageDto, stage );
		}

		private static StageDto ToStageDto(Sqlite3.Vdbe stmt)
		{
			return new StageDto
			{
				master = new StageDto.Master
				{
					Type = Sqlite3.sqlite3_column_int( stmt, 0 ),
					Int01 = Sqlite3.sqlite3_column_int( stmt, 1 ),
					Int02 = Sqlite3.sqlite3_column_int( stmt, 2 ),
					Int03 = Sqlite3.sqlite3_column_int( stmt, 3 ),
					Int04 = Sqlite3.sqlite3_column_int( stmt, 4 ),
				},
			};
		}
	}

	#endregion

	#region メソッド

	/// <summary>
	/// 接続（開いていなければ開く。データベースが設定されていなければ null）
	/// </summary>
	private static Sqlite3.sqlite3 Connection()
	{
		SingleDatabaseSQLiteManager manager = SingleDatabaseSQLiteManager.Instance;
		if ( manager.Connection() == null )
		{
			// If Open leaves no connection, Query gets null and returns an empty list.
			manager.Open( DatabaseName );
		}

		return manager.Connection();
	}

	/// <summary>
	/// 整数の値を順に束縛して実行し、各行を変換して返す
	/// </summary>
	private static List<T> Query<T>(string sql, Func<Sqlite3.Vdbe, T> convert, params int[] values)
	{
		List<T> list = new List<T>();

		Sqlite3.sqlite3 db = Connection();
		if ( db == null )
		{
			return list;
		}

		Sqlite3.Vdbe stmt = null;
		string tail = null;
		// A failed prepare throws before the try block, so there is no statement to finalize.
		if ( Sqlite3.sqlite3_prepare_v2( db, sql, -1, ref stmt, ref tail ) != Sqlite3.SQLITE_OK )
		{
			throw new InvalidOperationException( "SQL error: " + Sqlite3.sqlite3_errmsg( db ) );
		}

		try
		{
			for ( int i = 0; i < values.Length; ++i )
			{
				// SQLite numbers parameters from 1, so values[0] fills the first ?, and Story.Load
				// binds stage, then when.
				Sqlite3.sqlite3_bind_int( stmt, i + 1, values[i] );
			}

			int rc;
			while ( ( rc = Sqlite3.sqlite3_step( stmt ) ) == Sqlite3.SQLITE_ROW )
			{
				list.Add( convert( stmt ) );
			}

			// Any code other than DONE ends the loop with an error, and the finally block still
			// finalizes the statement.
			if ( rc != Sqlite3.SQLITE_DONE )
			{
				throw new InvalidOperationException( "SQL error: " + Sqlite3.sqlite3_errmsg( db ) );
			}
		}
		finally
		{
			Sqlite3.sqlite3_finalize( stmt );
		}

		return list;
	}

	#endregion
}
