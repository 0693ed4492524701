/*
 * Declares the callback delegate types for a virtual-table module inside the partial Sqlite3
 * class: index planning, connect and disconnect, cursor open, filter, step, column and rowid
 * reads, updates, renames and function lookup. Each returns an int, and results such as a new
 * table, cursor, rowid or error text come back through out or ref parameters. A small helper
 * reports the medium-trust check, which is hard-wired to false.
 */
using System;

namespace Community.CsharpSqlite
{
    using System.Security.AccessControl;
    using System.Security.Principal;
    using sqlite3_int64 = System.Int64;
    using i16 = System.Int16;
    using i32 = System.Int32;
    using sqlite3_uint64 = System.UInt64;

    public partial class Sqlite3
  {
#region SMDX

		public delegate int smdxBestIndex(sqlite3_vtab pVTab,ref sqlite3_index_info pIndex );
		public delegate int smdxClose(ref sqlite3_vtab_cursor pCursor );
		public delegate int smdxColumn(sqlite3_vtab_cursor pCursor,sqlite3_context p2,int p3);
		/// <summary>
		/// Both the created table and an error message are returned through out parameters
		/// alongside the int result.
		/// </summary>
		public delegate int smdxCreateConnect(sqlite3 db,object pAux,int argc,string[] constargv,out sqlite3_vtab ppVTab,out string pError);
		public delegate int smdxDestroy(ref object pVTab);
		public delegate int smdxDisconnect(ref object pVTab);
		public delegate int smdxEof(sqlite3_vtab_cursor pCursor);
		public delegate int smdxFilter(sqlite3_vtab_cursor pCursor,int idxNum,string idxStr,int argc,Mem[] argv);
		/// <summary>
		/// The found function and its argument object are written back through the ref parameters.
		/// </summary>
		public delegate int smdxFindFunction(sqlite3_vtab pVtab,int nArg,string zName,ref dxFunc pxFunc,ref object ppArg );
		public delegate int smdxFunction(sqlite3_vtab pVTab);
		public delegate int smdxFunctionArg(sqlite3_vtab pVTab,int nArg);
		public delegate int smdxNext(sqlite3_vtab_cursor pCursor);
		public delegate int smdxOpen(sqlite3_vtab pVTab,out sqlite3_vtab_cursor ppCursor); 
		public delegate int smdxRename(sqlite3_vtab pVtab,string zNew);
		public delegate int smdxRowid(sqlite3_vtab_cursor pCursor,out sqlite3_int64 pRowid);
		public delegate int smdxUpdate(sqlite3_vtab pVTab,int p1,Mem[] p2,out sqlite3_int64 p3);
		public delegate void void_function();

#endregion
	}

  internal static class HelperMethods
  {
    /// <summary>
    /// No environment probe is made; the result is constant.
    /// </summary>
    public static bool IsRunningMediumTrust()
    {
      return false;
    }
  }
}
