/*
 * Client for the game server's Facebook REST endpoints. Each method builds a JsonOperation with
 * JsonManager.Create from a fixed endpoint, the success, failure and finally callbacks, and
 * alternating parameter-name and value arguments. It then starts the operation and returns it as a
 * handle. Ints are sent as ToString() text in some calls and as nullable ints in others.
 * FacebookManager calls Login whenever a Facebook init or login finds an active session with a
 * generated id.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;

namespace Cross
{
	// Facebookサービス
	public static class FacebookService
	{
		// ログイン
		public static JsonOperation Login(string generateId, string userFacebookId, System.Action<JsonOperation> success, System.Action<JsonOperation> failure, System.Action<JsonOperation> @finally)
		{
			// Starts the operation here, so callers get one already running and need not call
			// Start. Parameter order is generate_id, then user_facebook_id.
			JsonOperation operation = JsonManager.Create("http://app.example:8080/LiTTLE_FiSH_Web/rest/facebook/login", success, failure, @finally, "generate_id", generateId, "user_facebook_id", userFacebookId);
			operation.Start();
			
			return operation;
		}

		// Inviteを登録する
		public static JsonOperation Invite(string generateId, string userFacebookId, int? type, string receiveFacebookId, int? countLimit, int? timeLimit, System.Action<JsonOperation> success, System.Action<JsonOperation> failure, System.Action<JsonOperation> @finally)
		{
			// type, count_limit and time_limit are nullable ints passed without conversion, unlike
			// the ToString() used elsewhere. JsonManager decides how a null value is sent.
			JsonOperation operation = JsonManager.Create("http://app.example:8080/LiTTLE_FiSH_Web/rest/facebook/invite", success, failure, @finally, "type", type, "generate_id", generateId, "user_facebook_id", userFacebookId, "receive_facebook_id", receiveFacebookId, "count_limit", countLimit, "time_limit", timeLimit);
			operation.Start();
			
			return operation;
		}
		
		// 招待のリワード情報を入れる
		public static JsonOperation ReflectInviteReward(string generateId, string userFacebookId, System.Action<JsonOperation> success, System.Action<JsonOperation> failure, System.Action<JsonOperation> @finally)
		{
			JsonOperation operation = JsonManager.Create("http://app.example:8080/LiTTLE_FiSH_Web/rest/facebook/reflectInviteReward", success, failure, @finally, "generate_id", generateId, "user_facebook_id", userFacebookId);
			operation.Start();
			
			return operation;
		}

		// リワード未反映アイテム情報を取得する
		public static JsonOperation LoadUnreflectedInviteList(string generateId, string userFacebookId, int type, System.Action<JsonOperation> success, System.Action<JsonOperation> failure, System.Action<JsonOperation> @finally)
		{
			// Sends type as decimal text, so 2 becomes "2".
			JsonOperation operation = JsonManager.Create("http://app.example:8080/LiTTLE_FiSH_Web/rest/facebook/loadUnreflectedInviteList", success, failure, @finally, "generate_id", generateId, "user_facebook_id", userFacebookId, "type", type.ToString());
			operation.Start();
			
			return operation;
		}
		
		// 指定PKの招待リワードを反映する
		public static JsonOperation ReflectInviteRewardOfRowId(string generateId, string userFacebookId, System.Action<JsonOperation> success, System.Action<JsonOperation> failure, System.Action<JsonOperation> @finally, params int[] rowId)
		{
			// Returns null without contacting the server when either id is empty or no row id is
			// given, so callers must check for null.
			if (string.IsNullOrEmpty(generateId)
			    || string.IsNullOrEmpty(userFacebookId)
			    || rowId == null
			    || rowId.Length <= 0)
			{
				return null;
			}

			// Joins row ids with underscores, so {3, 7, 12} gives "3_7_12" once the trailing
			// underscore is removed.
			string target = string.Empty;
			for (int i = 0, imax = rowId.Length; i < imax; i++)
			{
				target += rowId[i] + "_";
			}
			
			// rowId has at least one element here, so target is never empty and always ends with
			// the underscore removed here.
			target = target.Remove(target.Length - 1);

			// The string overload checks both ids again before sending.
			return ReflectInviteRewardOfRowId(generateId, userFacebookId, target, success, failure, @finally);
		}
		
		public static JsonOperation ReflectInviteRewardOfRowId(string generateId, string userFacebookId, string rowId, System.Action<JsonOperation> success, System.Action<JsonOperation> failure, System.Action<JsonOperation> @finally)
		{
			// Returns null early, like the array overload, and also for an empty joined row-id
			// string.
			if (string.IsNullOrEmpty(generateId)
			    || string.IsNullOrEmpty(userFacebookId)
			    || string.IsNullOrEmpty(rowId))
			{
				return null;
			}
			
			JsonOperation operation = JsonManager.Create("http://app.example:8080/LiTTLE_FiSH_Web/rest/facebook/reflectInviteRewardOfRowId", success, failure, @finally, "generate_id", generateId, "user_facebook_id", userFacebookId, "row_id", rowId);
			operation.Start();
			
			return operation;
		}
		
		// 贈りたいを登録する
		public static JsonOperation RegisterPresentRequest(string generateId, string userFacebookId, int type, string receiveFacebookId, System.Action<JsonOperation> success, System.Action<JsonOperation> failure, System.Action<JsonOperation> @finally)
		{
			// Sends four parameters in order: generate_id, user_facebook_id, type as text, and
			// receive_facebook_id.
			JsonOperation operation = JsonManager.Create("http://app.example:8080/LiTTLE_FiSH_Web/rest/facebook/registerPresentRequest", success, failure, @finally, "generate_id", generateId, "user_facebook_id", userFacebookId, "type", type.ToString(), "receive_facebook_id", receiveFacebookId);
			operation.Start();
			
			return operation;
		}
		
		// 贈りたい情報を取る
		public static JsonOperation GetRequestPresentList(string generateId, string userFacebookId, System.Action<JsonOperation> success, System.Action<JsonOperation> failure, System.Action<JsonOperation> @finally)
		{
			JsonOperation operation = JsonManager.Create("http://app.example:8080/LiTTLE_FiSH_Web/rest/facebook/getRequestPresentList", success, failure, @finally, "generate_id", generateId, "user_facebook_id", userFacebookId);
			operation.Start();
			
			return operation;
		}
		
		// 贈りたいを受け入れる
		public static JsonOperation AdmitPresentRequest(string generateId, string userFacebookId, int rowId, System.Action<JsonOperation> success, System.Action<JsonOperation> failure, System.Action<JsonOperation> @finally)
		{
			// Sends row_id as text to pick one present-request row.
			JsonOperation operation = JsonManager.Create("http://app.example:8080/LiTTLE_FiSH_Web/rest/facebook/admitPresentRequest", success, failure, @finally, "generate_id", generateId, "user_facebook_id", userFacebookId, "row_id", rowId.ToString());
			operation.Start();
			
			return operation;
		}
		
		// 贈られたもの情報を取る
		public static JsonOperation GetAdmitPresentList(string generateId, string userFacebookId, System.Action<JsonOperation> success, System.Action<JsonOperation> failure, System.Action<JsonOperation> @finally)
		{
			JsonOperation operation = JsonManager.Create("http://app.example:8080/LiTTLE_FiSH_Web/rest/facebook/getAdmitPresentList", success, failure, @finally, "generate_id", generateId, "user_facebook_id", userFacebookId);
			operation.Start();
			
			return operation;
		}
		
		// 贈られたものを受け取る
		public static JsonOperation ReleasePresent(string generateId, string userFacebookId, int rowId, System.Action<JsonOperation> success, System.Action<JsonOperation> failure, System.Action<JsonOperation> @finally)
		{
			// Names one received row by row_id, sent as decimal text like AdmitPresentRequest.
			JsonOperation operation = JsonManager.Create("http://app.example:8080/LiTTLE_FiSH_Web/rest/facebook/releasePresent", success, failure, @finally, "generate_id", generateId, "user_facebook_id", userFacebookId, "row_id", rowId.ToString());
			operation.Start();
			
			return operation;
		}
		
		// Feed登録
		public static JsonOperation Feed(string generateId, string userFacebookId, int type, System.Action<JsonOperation> success, System.Action<JsonOperation> failure, System.Action<JsonOperation> @finally)
		{
			// Records a feed of the given type on the server. This is separate from the SDK dialog
			// that FacebookManager.Feed opens.
			JsonOperation operation = JsonManager.Create("http://app.example:8080/LiTTLE_FiSH_Web/rest/facebook/feed", success, failure, @finally, "generate_id", generateId, "user_facebook_id", userFacebookId, "type", type.ToString());
			operation.Start();
			
			return operation;
		}

		// 単体ユーザー情報取得
		public static JsonOperation LoadUser(string generateId, System.Action<JsonOperation> success, System.Action<JsonOperation> failure, System.Action<JsonOperation> @finally)
		{
			// Looks the user up by generate_id only, with no Facebook id.
			JsonOperation operation = JsonManager.Create("http://app.example:8080/LiTTLE_FiSH_Web/rest/facebook/loadUser", success, failure, @finally, "generate_id", generateId);
			operation.Start();
			
			return operation;
		}

		// フレンド一覧ユーザー情報取得
		public static JsonOperation LoadUserList(string userFacebookId, System.Action<JsonOperation> success, System.Action<JsonOperation> failure, System.Action<JsonOperation> @finally)
		{
			// Takes only the Facebook id; no generate_id is sent.
			JsonOperation operation = JsonManager.Create("http://app.example:8080/LiTTLE_FiSH_Web/rest/facebook/loadUserList", success, failure, @finally, "user_facebook_id", userFacebookId);
			operation.Start();
			
			return operation;
		}

		// ユーザ更新
		public static JsonOperation UpdateUser(string userFacebookId, int? int01, int? int02, int? int03, int? int04, int? int05, string string01, string string02, string string03, string string04, string string05, System.Action<JsonOperation> success, System.Action<JsonOperation> failure, System.Action<JsonOperation> @finally)
		{
			// Sends all ten generic slots on every call, passed as given. A null slot is sent or
			// left out as JsonManager decides, and is not skipped here.
			JsonOperation operation = JsonManager.Create("http://app.example:8080/LiTTLE_FiSH_Web/rest/facebook/updateUser", success, failure, @finally, "user_facebook_id", userFacebookId, "int01", int01, "int02", int02, "int03", int03, "int04", int04, "int05", int05, "string01", string01, "string02", string02, "string03", string03, "string04", string04, "string05", string05);
			operation.Start();
			
			return operation;
		}
	}
}
