/*
 * Keeps one SQLite connection for the app on a scene object that survives scene loads. Open opens
 * a copy of the configured database in the persistent data folder, so writes land in that copy
 * rather than in StreamingAssets. Key, Rekey, Connection and LastInsertRowId then work on that
 * open handle until Close releases it and sets it back to null.
 */
using UnityEngine;
using System;
using System.IO;
using Community.CsharpSqlite;

namespace Cross.SQLite
{
	public class SingleDatabaseSQLiteManager : MonoBehaviour
    {
    	public const string DatabaseFileExtension = ".db";
		/// <summary>
		/// Only its name is used: Open builds the name plus ".db" in both the StreamingAssets and
		/// persistent data folders.
		/// </summary>
		public UnityEngine.Object databaseFile;
        public bool overwriteIfExists = false;
        
		private string databaseFilePath;

        private Sqlite3.sqlite3 db;
        
        private SingleDatabaseSQLiteManager(){}

		private static SingleDatabaseSQLiteManager instance = null;
		/// <summary>
		/// シングルトンインスタンス
		/// 
		/// シーン上のオブジェクト
		/// </summary>
		public static SingleDatabaseSQLiteManager Instance
		{
			// Finds a GameObject by this name or creates one, then reuses its component or adds
			// one, so repeated calls return the same manager.
			get {
				if (instance == null)
				{
					GameObject go = GameObject.Find ("SingleDatabaseSQLiteManager");
					if (go == null)
					{
						go = new GameObject ("SingleDatabaseSQLiteManager");
					}
					instance = go.GetComponent<SingleDatabaseSQLiteManager> ();
					if (instance == null)
					{
						instance = go.AddComponent<SingleDatabaseSQLiteManager> ();
					}
				}
				return instance;
			}
		}

		void Start()
		{
			// Keeps the manager, and any handle it holds, alive across scene loads.
			DontDestroyOnLoad (gameObject);
		}

		public void Open(string filename)
        {
            if (db != null)
			{
                throw new Exception("Error database already open!");
			}
			
			// With no databaseFile, Open only logs and returns, and db stays null, so a later
			// LastInsertRowId throws.
			if (databaseFile == null)
			{
				Debug.Log("データベースが設定されていません。");
				return;
			}
			
			string databaseFilePath = Application.streamingAssetsPath + "/" + databaseFile.name + DatabaseFileExtension;
			string databaseFileCopyPath = Application.persistentDataPath + "/" + databaseFile.name + DatabaseFileExtension;
			
			bool copyExists = File.Exists(databaseFileCopyPath);
			
			// An existing copy is kept unless overwriteIfExists is true; when it is true, the
			// copy's data is replaced by the packaged file on every Open.
			if (!copyExists || (copyExists && overwriteIfExists))
			{
				File.Copy(databaseFilePath, databaseFileCopyPath, true);
			}

            if(Sqlite3.sqlite3_open(databaseFileCopyPath, out db) != Sqlite3.SQLITE_OK)
			{
            	// Closed and cleared so that a later Open is not rejected as "already open".
            	if (db != null)
            	{
            		Sqlite3.sqlite3_close(db);
            	}
            	db = null;
				throw new IOException("Error with opening database " + filename + " !");
			}
        }
		
		/// <summary>
		/// Uses the handle set by Open, so it has to follow a successful Open.
		/// </summary>
		public void Key(string hexkey)
        {
            Sqlite3.sqlite3_key(db, hexkey, hexkey.Length);
        }
		
		public void Rekey(string hexkey)
        {
            Sqlite3.sqlite3_rekey(db, hexkey, hexkey.Length);
        }
		
		public Sqlite3.sqlite3 Connection()
        {
        	return db;
        }

        public long LastInsertRowId()
        {
            if (db == null)
			{
                throw new Exception("Error database not ready!");
			}
			
			return Sqlite3.sqlite3_last_insert_rowid(db);
        }

        public void Close()
        {
            if (db != null)
			{
                Sqlite3.sqlite3_close(db);
                db = null;
            }
        }
    }
}
