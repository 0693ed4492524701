/*
 * Plain data shapes for Facebook SDK results and Graph API responses. They cover login state and
 * token, app-request recipients, and nested friends, paging and score lists whose entries carry an
 * id, name, user, score and application.
 */
using UnityEngine;

namespace Cross
{
	public class FacebookResult
	{
		/** ログイン状態 */
		public bool is_logged_in;
		/** ユーザID */
		public string user_id;
		/** アクセストークン */
		public string access_token;
		/** アクセストークンの有効期限 */
		public string access_token_expires_at;

		/** アプリからの要求 */
		public string request;
		/** アプリの送り先 */
		public string[] to;
		/** FacebookID */
		public string id;
		/** ユーザ名 */
		public string first_name;

		/// <summary>
		/// Reference-typed members, which stay null until assigned.
		/// </summary>
		public Friend friends;
		public Paging paging;
		public Scores scores;
		public Data[] data;

		public class Friend
		{
			public Data[] data;
		}

		public class Paging
		{
			public string next;
		}

		public class Scores
		{
			public Data[] data;
		}

		/// <summary>
		/// One entry type shared by the friend, score and top-level lists. Members that a given
		/// entry lacks keep their defaults.
		/// </summary>
		public class Data
		{
			/** ID */
			public string id;
			/** 名前 */
			public string first_name;
			/** ユーザ */
			public User user;
			/** スコア */
			public int score;
			/** アプリケーション */
			public Application application;
		}

		public class User
		{
			/** ユーザ名 */
			public string name;
			/** ユーザID */
			public string id;
			/** アプリケーションがインストールされているか */
			public bool installed;

			/// <summary>
			/// The only member that is not a response field: a texture the caller can fill in, for
			/// example with the user's loaded picture.
			/// </summary>
			public Texture2D texture;
		}

		public class Application
		{
			/** アプリケーション名 */
			public string name;
			/** アプリケーションネーム空間 */
			public string @namespace;
			/** プリケーションID */
			public string id;
		}
	}
}
