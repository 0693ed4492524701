// Stand-in for C#-SQLite (Community.CsharpSqlite.Sqlite3), which no registry serves: only the members the game
// calls, handing the work to SQLitePCLRaw (bundle_e_sqlite3). Partial with src/Community/CsharpSqlite/Sqlite3Custom.cs.
using System.Text;

namespace Community.CsharpSqlite
{
	public partial class Sqlite3
	{
		#region 定数

		public const int SQLITE_OK = 0;
		public const int SQLITE_ROW = 100;
		public const int SQLITE_DONE = 101;

		#endregion

		#region 型

		/// <summary>
		/// 接続 (SQLitePCLRaw の接続を包む)
		/// </summary>
		public class sqlite3
		{
			internal SQLitePCL.sqlite3 handle;
		}

		/// <summary>
		/// 準備済みステートメント (SQLitePCLRaw のステートメントを包む)
		/// </summary>
		public class Vdbe
		{
			internal SQLitePCL.sqlite3_stmt handle;
		}

		public class sqlite3_vtab { }
		public class sqlite3_vtab_cursor { }
		public class sqlite3_index_info { }
		public class sqlite3_context { }
		public class Mem { }
		public delegate void dxFunc();

		#endregion

		#region 接続

		private static bool batteries;

		public static int sqlite3_open(string zFilename, out sqlite3 ppDb)
		{
			if (!batteries)
			{
				SQLitePCL.Batteries_V2.Init();
				batteries = true;
			}

			SQLitePCL.sqlite3 handle;
			int rc = SQLitePCL.raw.sqlite3_open(zFilename, out handle);
			// On a failed open this stub disposes the connection and gives null, whereas SQLite
			// usually still returns a handle for the caller to close.
			if (rc != SQLITE_OK)
			{
				handle.Dispose();
				ppDb = null;
				return rc;
			}

			ppDb = new sqlite3 { handle = handle };
			return rc;
		}

		public static int sqlite3_close(sqlite3 db)
		{
			return SQLitePCL.raw.sqlite3_close(db.handle);
		}

		public static long sqlite3_last_insert_rowid(sqlite3 db)
		{
			return SQLitePCL.raw.sqlite3_last_insert_rowid(db.handle);
		}

		/// <summary>
		/// 同梱の SQLite は暗号化を持たないため、SQLitePCLRaw が返すエラーコードをそのまま返す (DB は鍵なしのまま)
		/// </summary>
		public static int sqlite3_key(sqlite3 db, string pKey, int nKey)
		{
			return SQLitePCL.raw.sqlite3_key(db.handle, Encoding.UTF8.GetBytes(pKey.Substring(0, nKey)));
		}

		public static int sqlite3_rekey(sqlite3 db, string pKey, int nKey)
		{
			return SQLitePCL.raw.sqlite3_rekey(db.handle, Encoding.UTF8.GetBytes(pKey.Substring(0, nKey)));
		}

		public static string sqlite3_errmsg(sqlite3 db)
		{
			return SQLitePCL.raw.sqlite3_errmsg(db.handle).utf8_to_string();
		}

		#endregion

		#region クエリ

		/// <summary>
		/// nBytes は使わない (SQL 文字列全体を読む)。失敗時 ppStmt は null
		/// </summary>
		public static int sqlite3_prepare_v2(sqlite3 db, string zSql, int nBytes, ref Vdbe ppStmt, ref string pzTail)
		{
			SQLitePCL.sqlite3_stmt stmt;
			string tail;
			int rc = SQLitePCL.raw.sqlite3_prepare_v2(db.handle, zSql, out stmt, out tail);
			pzTail = tail;
			ppStmt = rc == SQLITE_OK ? new Vdbe { handle = stmt } : null;
			return rc;
		}

		public static int sqlite3_bind_int(Vdbe pStmt, int i, int iValue)
		{
			return SQLitePCL.raw.sqlite3_bind_int(pStmt.handle, i, iValue);
		}

		public static int sqlite3_step(Vdbe pStmt)
		{
			return SQLitePCL.raw.sqlite3_step(pStmt.handle);
		}

		public static int sqlite3_column_int(Vdbe pStmt, int i)
		{
			return SQLitePCL.raw.sqlite3_column_int(pStmt.handle, i);
		}

		public static int sqlite3_finalize(Vdbe pStmt)
		{
			// A null statement throws here, whereas SQLite treats finalizing null as a harmless
			// no-op.
			return SQLitePCL.raw.sqlite3_finalize(pStmt.handle);
		}

		#endregion
	}
}
