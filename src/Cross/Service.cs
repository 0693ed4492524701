/*
 * Wraps each backend endpoint in a static method that builds a JsonOperation through
 * JsonManager.Create, with an endpoint and alternating key/value arguments, calls Start on it and
 * returns it. Overloads form chains. The shortest fill in the generated id, version code or device
 * fields from Utility. The ones with typed callbacks wrap them in an Action<JsonOperation> that
 * parses the reply with GetJson. The longest send the request. Before posting a generated id, the
 * callback-taking forms check it: if it is null or empty, they call failure(null) and then
 * finally(null), return null and send nothing. Parsed user replies are cached in the static User
 * property, and UpdateUserProgress keeps a one-time flag in PlayerPrefs.
 */
using UnityEngine;
using System;
using LitJson;

namespace Cross
{
	public class Service
	{
		/// <summary>
		/// Every member is static, so an instance carries no state.
		/// </summary>
		public Service()
		{
		}
		
		#region register referrer type
		/// <summary>
		/// Posts the referrer text saved in Referrer.txt together with the generated id. Returns
		/// null without a request when the id is missing or the file is absent or empty.
		/// </summary>
		public static JsonOperation RegisterReferrerType()
		{
			string generateId = Utility.GenerateId;
			if (string.IsNullOrEmpty (generateId))
				return null;
			
			// The directory string is joined to the file name without a separator, so
			// SaveStorageDirectory has to end with one already.
			string path = Utility.SaveStorageDirectory + "Referrer.txt";
			Debug.Log ("Referrer Read : " + path);
			string referrerTypeString = string.Empty;
			if (System.IO.File.Exists (path)) {
				using (System.IO.StreamReader sr = new System.IO.StreamReader(path)) {
					referrerTypeString = sr.ReadToEnd ();
					sr.Close ();
				}
			} else {
				return null;
			}
			
			// An empty file counts as nothing to send and is left where it is.
			if (string.IsNullOrEmpty (referrerTypeString))
				return null;
			
			// Passed in the success slot, this deletes the file so the referrer is sent once.
			// While the file remains, the next call reads it and sends it again.
			System.Action<JsonOperation> success = delegate(JsonOperation jsonOperation) {
				if (System.IO.File.Exists(path))
				{
					System.IO.File.Delete(path);
				}
			};
			JsonOperation jsonOperation_ = null;
			jsonOperation_ = JsonManager.Create ("http://api.backend.example:8080/LiTTLE_FiSH_Web/rest/referrer/registerGenerateId",
			                             success, null, null,
			                             "referrerType", referrerTypeString,
			                             "generateId", generateId);
			// The operation is started before it is returned, so callers get one that has already
			// been started.
			jsonOperation_.Start ();
			return jsonOperation_;
		}
		#endregion
		
		#region authentication
		/// <summary>
		/// Holds the last user parsed by the typed wrappers of LoadUserStatus (success only),
		/// UserRegister, UserLogin, UpdateUserName and UpdateCountryCode. It becomes null when such
		/// a wrapper gets a null operation, and the JsonOperation-level overloads never write it.
		/// </summary>
		public static UserJsonObject User{ get; private set; }

		/// <summary>
		/// メイン素材の取得(生成IDはモデルから取得)
		/// <summary>
		/// <returns>The main.</returns>
		public static JsonOperation LoadMain()
		{
			// Starts the request with no result callback; the returned operation is the caller's
			// only handle on it.
			return LoadMain ((Action<MainJsonObject>)null);
		}
	
		/// <summary>
		/// メイン素材の取得(生成IDはモデルから取得)
		/// <summary>
		/// <returns>The main.</returns>
		/// <param name="result">Result.</param>
		public static JsonOperation LoadMain(Action<MainJsonObject> result)
		{
			// Parses MainJsonObject and forwards it, passing null when the operation is null.
			Action<JsonOperation> success = (jo) =>
			{
				MainJsonObject main = null;
				if (jo != null)
					main = jo.GetJson<MainJsonObject> ();

				if (result != null)
					result (main);
			};

			// The wrapper is passed in the @finally position, not success, so result is tied to
			// that callback; failure stays null.
			return LoadMain (null, null, success);
		}
		
		/// <summary>
		/// メイン素材の取得(生成IDはモデルから取得)
		/// <summary>
		/// <returns>The main.</returns>
		/// <param name="success">Success.</param>
		/// <param name="failure">Failure.</param>
		/// <param name="finally">Finally.</param>
		public static JsonOperation LoadMain(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			// The (int[])null cast picks the params overload with id null, which posts an empty id
			// string.
			return LoadMain (success, failure, @finally, (int[])null);
		}

		/// <summary>
		/// メイン素材の取得(生成IDはモデルから取得)
		/// <summary>
		/// <returns>The main.</returns>
		/// <param name="success">Success.</param>
		/// <param name="failure">Failure.</param>
		/// <param name="finally">Finally.</param>
		/// <param name="id">Id.</param>
		public static JsonOperation LoadMain(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, params int[] id)
		{
			// Joins the ids with underscores: {3, 7, 12} gives "3_7_12", one id gives just that
			// number, and null or empty gives "". That string is posted under "id" in every case.
			string idStr = string.Empty;
			if (id != null && id.Length > 0) {
				for (int i = 0, n = id.Length; i < n; i ++) {
					if (string.IsNullOrEmpty (idStr)) idStr += id [i];
					else idStr += "_" + id [i];
				}
			}
			
			JsonOperation jo = JsonManager.Create ("http://api.backend.example:8080/LiTTLE_FiSH_Web/rest/main/loadMain",
                                         success, failure, @finally,
			                             "id", idStr);
			jo.Start ();
			return jo;
		}
		
		/// <summary>
		/// サーバ時間の取得
		/// <summary>
		/// <returns>The server time.</returns>
		/// <param name="result">Result.</param>
		public static JsonOperation LoadServerTime(Action<System.DateTime> result)
		{
			// When there is no operation or no parsed ServerJsonObject, result gets
			// default(DateTime), which is DateTime.MinValue, so that value marks a missing answer.
			Action<JsonOperation> success = delegate(JsonOperation j) {
				ServerJsonObject so = null;
				if (j != null) {
					so = j.GetJson<ServerJsonObject> ();
				}

				if (so == null) {
					if (result != null)
						result (new System.DateTime());
				} else if (result != null) {
					result (so.serverTime);
				}
				};
			
			// The parsing lambda goes in the @finally slot, with success and failure null, and the
			// fixed "a" pair is the only data posted; no generated id is sent.
			JsonOperation jsonOperation = JsonManager.Create(
				"http://api.backend.example:8080/LiTTLE_FiSH_Web/rest/main/loadServerTime",
				null, null, success,
				"a", "a");
			jsonOperation.Start ();
			return jsonOperation;
		}
		
		/// <summary>
		/// 非ログイン用イベント取得(生成IDはモデルから取得)
		/// <summary>
		/// <returns>The dialog.</returns>
		/// <param name="result">Result.</param>
		public static JsonOperation LoadDialog(Action<DialogJsonObject> result)
		{
			// Parses a DialogJsonObject and passes null to result when the operation is null; as
			// with LoadMain, it is wired as @finally.
			Action<JsonOperation> success = (jo) =>
			{
				DialogJsonObject dialog = jo == null ? null : jo.GetJson<DialogJsonObject> ();
				
				if (result != null)
					result (dialog);
			};
			
			return LoadDialog (null, null, success);
		}
		
		/// <summary>
		/// 非ログイン用イベント取得(生成IDはモデルから取得)
		/// <summary>
		/// <returns>The dialog.</returns>
		/// <param name="success">Success.</param>
		/// <param name="failure">Failure.</param>
		/// <param name="finally">Finally.</param>
		public static JsonOperation LoadDialog(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			JsonOperation jsonOperation = JsonManager.Create ("http://api.backend.example:8080/LiTTLE_FiSH_Web/rest/dialog/loadDialog",
			                              success, failure, @finally,
			                              "a", "a");
			// Start is skipped when Create returns null, and that null goes back to the caller.
			if (jsonOperation != null)
				jsonOperation.Start ();
			return jsonOperation;
		}

		/// <summary>
		/// ユーザー情報の取得(生成IDはモデルから取得)
		/// <summary>
		/// <returns>The user status.</returns>
		/// <param name="success">Success.</param>
		/// <param name="failure">Failure.</param>
		public static JsonOperation LoadUserStatus(
			Action<UserJsonObject> success,
			Action<UserJsonObject> failure)
		{
			// On success, the parsed user replaces the cached User before success sees it.
			Action<JsonOperation> success_j = (jo) =>
			{
				User = jo == null ? null : jo.GetJson<UserJsonObject> ();

				if (success != null)
					success (User);
			};
			// The failure path parses the reply too, but gives it only to failure and leaves User
			// as it was, so a failed load keeps the previous cache.
			Action<JsonOperation> failure_j = (jo) =>
			{
				UserJsonObject user = jo == null ? null : jo.GetJson<UserJsonObject> ();
				
				if (failure != null)
					failure (user);
			};
			
			// Utility.GenerateId is read at call time. If it is empty, the full overload calls
			// failure_j(null), so failure receives null at once.
			return LoadUserStatus (Utility.GenerateId, success_j, failure_j, null);
		}
		
		/// <summary>
		/// ユーザー情報の取得(GenerateIDはプレファレンスから取得済みである前提)
		/// <summary>
		/// <returns>The user status.</returns>
		/// <param name="success">Success.</param>
		/// <param name="failure">Failure.</param>
		/// <param name="finally">Finally.</param>
		public static JsonOperation LoadUserStatus(
			string generateId,
			Action<JsonOperation> success,
			Action<JsonOperation> failure,
			Action<JsonOperation> @finally)
		{
			JsonOperation jsonOperation = null;
			
			// An empty id sends nothing: failure and then @finally run at once with null, in that
			// order, and the return value is null, so callers have to accept both.
			if (string.IsNullOrEmpty (generateId)) {
				if (failure != null)
					failure (null);
				
				if (@finally != null)
					@finally (null);
			} else {
				jsonOperation = JsonManager.Create ("http://api.backend.example:8080/LiTTLE_FiSH_Web/rest/user/loadStatus",
				                                    success, failure, @finally,
				                                    "generateId", generateId);
				jsonOperation.Start ();
			}
			
			return jsonOperation;
		}

		/// <summary>
		/// ユーザー登録
		/// <summary>
		/// <returns>The user register.</returns>
		/// <param name="result">Result.</param>
		public static JsonOperation UserRegister(Action<UserJsonObject> result)
		{
			// Caches and forwards the registered user; failure and @finally are null, so result is
			// reached only through the success slot.
			Action<JsonOperation> success = (jo) =>
			{
				User = jo == null ? null : jo.GetJson<UserJsonObject> ();
				if (result != null)
					result (User);
			};
			
			return UserRegister (success, null, null);
		}
		
		/// <summary>
		/// ユーザー登録
		/// <summary>
		/// <returns>The user register.</returns>
		/// <param name="success">Success.</param>
		/// <param name="failure">Failure.</param>
		/// <param name="finally">Finally.</param>
		public static JsonOperation UserRegister(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			// Registers with the SIM country code, an empty user name, the app version code and
			// the device model from Utility; no generated id is involved.
			return UserRegister (Utility.CountryCodeSim, string.Empty, Utility.VersionCode, Utility.DeviceModel, success, failure, @finally);
		}
		
		public static JsonOperation UserRegister(
			string countryCode, string userName, int appVer, string model,
			Action<JsonOperation> success,
			Action<JsonOperation> failure,
			Action<JsonOperation> @finally)
		{
			JsonOperation jsonOperation = JsonManager.Create (
				"http://api.backend.example:8080/LiTTLE_FiSH_Web/rest/user/register",
				success, failure, @finally,
				"countryCode", countryCode,
				"userName", userName,
				"appVer", appVer.ToString (),
				"model", model);
			// There is no guard here, unlike the id-based methods, so the request is sent even
			// with an empty name or model.
			jsonOperation.Start ();
			
			return jsonOperation;
		}

		/// <summary>
		/// ログイン
		/// <summary>
		/// <returns>The user login.</returns>
		/// <param name="result">Result.</param>
		public static JsonOperation UserLogin(Action<UserJsonObject> result)
		{
			// Both values come from Utility. An empty GenerateId ends in the guard of the
			// five-argument overload, and because only success carries the wrapper there, result
			// is never invoked.
			return UserLogin (Utility.GenerateId, Utility.VersionCode, result);
		}
		
		/// <summary>
		/// ログイン
		/// <summary>
		/// <returns>The user login.</returns>
		/// <param name="generateId">Generate identifier.</param>
		/// <param name="result">Result.</param>
		public static JsonOperation UserLogin(string generateId, Action<UserJsonObject> result)
		{
			return UserLogin (generateId, Utility.VersionCode, result);
		}
		
		/// <summary>
		/// ログイン
		/// <summary>
		/// <returns>The user login.</returns>
		/// <param name="generateId">Generate identifier.</param>
		/// <param name="appVer">App ver.</param>
		/// <param name="result">Result.</param>
		public static JsonOperation UserLogin(string generateId, int appVer, Action<UserJsonObject> result)
		{
			// Caches and forwards the logged-in user, or null when the operation is null.
			Action<JsonOperation> success = (jo) =>
			{
				User = jo == null ? null : jo.GetJson<UserJsonObject> ();
				if (result != null)
					result (User);
			};
			
			return UserLogin (generateId, appVer, success, null, null);
		}

		/// <summary>
		/// ログイン
		/// <summary>
		/// <returns>The user login.</returns>
		/// <param name="success">Success.</param>
		/// <param name="failure">Failure.</param>
		/// <param name="finally">Finally.</param>
		public static JsonOperation UserLogin(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			// This chain uses raw JsonOperation callbacks and never updates User.
			return UserLogin(Utility.GenerateId, Utility.VersionCode, success, failure, @finally);
		}
		
		/// <summary>
		/// ログイン
		/// <summary>
		/// <returns>The user login.</returns>
		/// <param name="generateId">Generate identifier.</param>
		/// <param name="appVer">App ver.</param>
		/// <param name="success">Success.</param>
		/// <param name="failure">Failure.</param>
		/// <param name="finally">Finally.</param>
		public static JsonOperation UserLogin(
			string generateId, int appVer,
			Action<JsonOperation> success,
			Action<JsonOperation> failure,
			Action<JsonOperation> @finally)
		{
			JsonOperation jsonOperation = null;
			if (string.IsNullOrEmpty (generateId)) {
				if (failure != null)
					failure (null);
				
				if (@finally != null)
					@finally (null);
			} else {
				// The version is posted as a decimal string next to the id.
				jsonOperation = JsonManager.Create (
					"http://api.backend.example:8080/LiTTLE_FiSH_Web/rest/user/login",
					success, failure, @finally,
					"generateId", generateId,
					"appVer", appVer.ToString ());
				jsonOperation.Start ();
			}
			
			return jsonOperation;
		}

		/// <summary>
		/// ユーザー名の修正
		/// <summary>
		/// <returns>The user name.</returns>
		/// <param name="userName">User name.</param>
		/// <param name="result">Result.</param>
		public static JsonOperation UpdateUserName(string userName, Action<UserJsonObject> result)
		{
			// Same caching wrapper as login: User is replaced by the parsed reply.
			Action<JsonOperation> success = (jo) =>
			{
				User = jo == null ? null : jo.GetJson<UserJsonObject> ();
				if (result != null)
					result (User);
			};
			
			return UpdateUserName (userName, success, null, null);
		}
		
		/// <summary>
		/// ユーザー名の修正
		/// <summary>
		/// <returns>The user name.</returns>
		/// <param name="userName">User name.</param>
		/// <param name="success">Success.</param>
		/// <param name="failure">Failure.</param>
		/// <param name="finally">Finally.</param>
		public static JsonOperation UpdateUserName(string userName, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			// userName is posted as given; only the generated id is checked, never the name.
			return UpdateUserName (Utility.GenerateId, userName, success, failure, @finally);
		}
		
		/// <summary>
		/// ユーザー名の修正
		/// <summary>
		/// <returns>The user name.</returns>
		/// <param name="generateId">Generate identifier.</param>
		/// <param name="userName">User name.</param>
		/// <param name="success">Success.</param>
		/// <param name="failure">Failure.</param>
		/// <param name="finally">Finally.</param>
		public static JsonOperation UpdateUserName(
			string generateId, string userName,
			Action<JsonOperation> success,
			Action<JsonOperation> failure,
			Action<JsonOperation> @finally)
		{
			JsonOperation jsonOperation = null;
			if (string.IsNullOrEmpty (generateId)) {
				if (failure != null)
					failure (null);
				
				if (@finally != null)
					@finally (null);
			} else {
				jsonOperation = JsonManager.Create (
					"http://api.backend.example:8080/LiTTLE_FiSH_Web/rest/user/updateUserName",
					success, failure, @finally,
					"generateId", generateId,
					"userName", userName);
				jsonOperation.Start ();
			}
			
			return jsonOperation;
		}

		/// <summary>
		/// 国コードの修正
		/// <summary>
		/// <returns>The country code.</returns>
		/// <param name="countryCode">Country code.</param>
		/// <param name="result">Result.</param>
		public static JsonOperation UpdateCountryCode(string countryCode, Action<UserJsonObject> result)
		{
			// Same caching wrapper: the parsed reply replaces User before result runs.
			Action<JsonOperation> success = (jo) =>
			{
				User = jo == null ? null : jo.GetJson<UserJsonObject> ();
				if (result != null)
					result (User);
			};
			
			return UpdateCountryCode (countryCode, success, null, null);
		}
		
		/// <summary>
		/// 国コードの修正
		/// <summary>
		/// <returns>The country code.</returns>
		/// <param name="countryCode">Country code.</param>
		/// <param name="success">Success.</param>
		/// <param name="failure">Failure.</param>
		/// <param name="finally">Finally.</param>
		public static JsonOperation UpdateCountryCode(string countryCode, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			return UpdateCountryCode (Utility.GenerateId, countryCode, success, failure, @finally);
		}
		
		/// <summary>
		/// 国コードの修正
		/// <summary>
		/// <returns>The country code.</returns>
		/// <param name="generateId">Generate identifier.</param>
		/// <param name="countryCode">Country code.</param>
		/// <param name="success">Success.</param>
		/// <param name="failure">Failure.</param>
		/// <param name="finally">Finally.</param>
		public static JsonOperation UpdateCountryCode(
			string generateId, string countryCode,
			Action<JsonOperation> success,
			Action<JsonOperation> failure,
			Action<JsonOperation> @finally)
		{
			JsonOperation jsonOperation = null;
			if (string.IsNullOrEmpty (generateId)) {
				if (failure != null)
					failure (null);
				if (@finally != null)
					@finally (null);
			} else {
				jsonOperation = JsonManager.Create (
					"http://api.backend.example:8080/LiTTLE_FiSH_Web/rest/user/updateCountryCode",
					success, failure, @finally,
					"generateId", generateId,
					"countryCode", countryCode);
				jsonOperation.Start ();
			}
			
			return jsonOperation;
		}
		
		#endregion
		
		#region history
		/// <summary>
		/// 共通履歴登録
		/// <summary>
		/// <returns>The common history.</returns>
		public static JsonOperation InsertCommonHistory(
			int? type,
			string string01, string string02, string string03,
			int? int01, int? int02, int? int03, int? int04, int? int05,
			int? int06, int? int07, int? int08, int? int09, int? int10,
			int? int11, int? int12, int? int13, int? int14, int? int15,
			int? int16, int? int17, int? int18, int? int19, int? int20,
			int? int21, int? int22, int? int23, int? int24, int? int25,
			int? int26, int? int27, int? int28, int? int29, int? int30,
			Action<JsonOperation> success,
			Action<JsonOperation> failure,
			Action<JsonOperation> @finally)
		{
			// The nullable values are passed without ToString, unlike AddStageHistoryPlay, so an
			// unset slot reaches JsonManager.Create as a null reference. No generated id is among
			// the arguments.
			JsonOperation jsonOperation = JsonManager.Create (
				"http://api.backend.example:8080/LiTTLE_FiSH_Web/rest/history/insertCommonHistory",
				success, failure, @finally,
				"type", type,
				"string01", string01,
				"string02", string02,
				"string03", string03,
				"int01", int01, "int02", int02, "int03", int03, "int04", int04, "int05", int05,
				"int06", int06, "int07", int07, "int08", int08, "int09", int09, "int10", int10,
				"int11", int11, "int12", int12, "int13", int13, "int14", int14, "int15", int15,
				"int16", int16, "int17", int17, "int18", int18, "int19", int19, "int20", int20,
				"int21", int21, "int22", int22, "int23", int23, "int24", int24, "int25", int25,
				"int26", int26, "int27", int27, "int28", int28, "int29", int29, "int30", int30);

			jsonOperation.Start ();
			return jsonOperation;
		}
		
		/// <summary>
		/// Posted as its underlying int: None 0, Success 1, Failure 2, Interruption 3.
		/// </summary>
		public enum StageResultType{ None, Success, Failure, Interruption }
		/// <summary>
		/// ステージ履歴登録
		/// <summary>
		/// <returns>The stage history play.</returns>
		/// <param name="stageId">Stage identifier.</param>
		/// <param name="stageVer">Stage ver.</param>
		/// <param name="playTime">Play time.</param>
		/// <param name="resultType">Result type.</param>
		/// <param name="success">Success.</param>
		/// <param name="failure">Failure.</param>
		/// <param name="finally">Finally.</param>
		/// <param name="int01">Int01.</param>
		/// <param name="int02">Int02.</param>
		/// <param name="int03">Int03.</param>
		/// <param name="int04">Int04.</param>
		/// <param name="int05">Int05.</param>
		public static JsonOperation AddStageHistoryPlay(
			int stageId, int stageVer, int playTime,
		    StageResultType resultType,
			int? int01 = null, int? int02 = null, int? int03 = null, int? int04 = null, int? int05 = null,
		    Action<JsonOperation> success = null,
			Action<JsonOperation> failure = null,
			Action<JsonOperation> @finally = null)
		{
			// Every value is turned into a string first. An unset int? becomes "" through Nullable
			// ToString, so int01 to int05 are always passed to Create, the unset ones as empty
			// strings.
			JsonOperation jsonOperation = JsonManager.Create (
				"http://api.backend.example:8080/LiTTLE_FiSH_Web/rest/history/addStageHistoryPlay",
				success, failure, @finally,
				"stageId", stageId.ToString (),
				"stageVer", stageVer.ToString (),
				"playTime", playTime.ToString (),
				"resultType", ((int)resultType).ToString (),
				"int01", int01.ToString (),
				"int02", int02.ToString (),
				"int03", int03.ToString (),
			    "int04", int04.ToString (),
			    "int05", int05.ToString ());
			jsonOperation.Start ();
			return jsonOperation;
		}

		/// <summary>
		/// ステージ履歴陸遠(継続)
		/// <summary>
		/// <returns>The stage history continue.</returns>
		/// <param name="stageId">Stage identifier.</param>
		/// <param name="stageVer">Stage ver.</param>
		/// <param name="success">Success.</param>
		/// <param name="failure">Failure.</param>
		/// <param name="finally">Finally.</param>
		public static JsonOperation UpdateStageHistoryContinue(
			int stageId, int stageVer,
		    Action<JsonOperation> success = null,
			Action<JsonOperation> failure = null,
			Action<JsonOperation> @finally= null)
		{
			// Only the stage id and version are posted, with no generated id and no guard.
			JsonOperation jsonOperation = JsonManager.Create (
				"http://api.backend.example:8080/LiTTLE_FiSH_Web/rest/history/updateStageHistoryContinue",
				success, failure, @finally,
				"stageId", stageId.ToString (),
				"stageVer", stageVer.ToString ());
			jsonOperation.Start ();
			return jsonOperation;
		}
		
		/// <summary>
		/// ユーザー日毎の履歴更新(生成IDはモデルから取得)
		/// <summary>
		/// <returns>The user daily history.</returns>
		/// <param name="success">Success.</param>
		/// <param name="failure">Failure.</param>
		/// <param name="finally">Finally.</param>
		public static JsonOperation UpdateUserDailyHistory(
			Action<JsonOperation> success,
			Action<JsonOperation> failure,
			Action<JsonOperation> @finally)
		{
			return UpdateUserDailyHistory (Utility.GenerateId, success, failure, @finally);
		}
		
		/// <summary>
		/// ユーザー日毎の履歴更新
		/// <summary>
		/// <returns>The user daily history.</returns>
		/// <param name="generateId">Generate identifier.</param>
		/// <param name="success">Success.</param>
		/// <param name="failure">Failure.</param>
		/// <param name="finally">Finally.</param>
		public static JsonOperation UpdateUserDailyHistory(
			string generateId,
			Action<JsonOperation> success,
			Action<JsonOperation> failure,
			Action<JsonOperation> @finally)
		{
			JsonOperation jsonOperation = null;
			if (string.IsNullOrEmpty (generateId)) {
				if (failure != null)
					failure (null);
				
				if (@finally != null)
					@finally (null);
			} else {
				jsonOperation = JsonManager.Create ("http://api.backend.example:8080/LiTTLE_FiSH_Web/rest/history/updateUserDailyHistory",
				                                    success, failure, @finally,
				                                    "generateId", generateId);
				jsonOperation.Start ();
			}
			
			return jsonOperation;
		}
		#endregion
		
		#region user int
		/// <summary>
		/// The values are Stage 1, Life 2, Cache 3 and Login 4. They double as the UpdateInt index
		/// and the GetUserIntValue slot, so Stage maps to int01 and Login to int04.
		/// </summary>
		public enum UserIntType{ Stage = 1, Life, Cache, Login }

		/// <summary>
		/// UpdateInt01 to UpdateInt10 each pair a short form that reads Utility.GenerateId with a
		/// long form that forwards a fixed index to UpdateInt.
		/// </summary>
		public static JsonOperation UpdateInt01(int value, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			return UpdateInt01 (Utility.GenerateId, value, success, failure, @finally);
		}

		public static JsonOperation UpdateInt01(string generateId, int value, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			return UpdateInt (1, generateId, value, success, failure, @finally);
		}

		public static JsonOperation UpdateInt02(int value, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			return UpdateInt02 (Utility.GenerateId, value, success, failure, @finally);
		}

		public static JsonOperation UpdateInt02(string generateId, int value, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			return UpdateInt (2, generateId, value, success, failure, @finally);
		}

		public static JsonOperation UpdateInt03(int value, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			return UpdateInt03 (Utility.GenerateId, value, success, failure, @finally);
		}

		public static JsonOperation UpdateInt03(string generateId, int value, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			return UpdateInt (3, generateId, value, success, failure, @finally);
		}

		public static JsonOperation UpdateInt04(int value, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			return UpdateInt04 (Utility.GenerateId, value, success, failure, @finally);
		}

		public static JsonOperation UpdateInt04(string generateId, int value, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			return UpdateInt (4, generateId, value, success, failure, @finally);
		}

		public static JsonOperation UpdateInt05(int value, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			return UpdateInt05 (Utility.GenerateId, value, success, failure, @finally);
		}

		public static JsonOperation UpdateInt05(string generateId, int value, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			return UpdateInt (5, generateId, value, success, failure, @finally);
		}

		public static JsonOperation UpdateInt06(int value, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			return UpdateInt06 (Utility.GenerateId, value, success, failure, @finally);
		}

		public static JsonOperation UpdateInt06(string generateId, int value, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			return UpdateInt (6, generateId, value, success, failure, @finally);
		}

		public static JsonOperation UpdateInt07(int value, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			return UpdateInt07 (Utility.GenerateId, value, success, failure, @finally);
		}

		public static JsonOperation UpdateInt07(string generateId, int value, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			return UpdateInt (7, generateId, value, success, failure, @finally);
		}

		public static JsonOperation UpdateInt08(int value, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			return UpdateInt08 (Utility.GenerateId, value, success, failure, @finally);
		}

		public static JsonOperation UpdateInt08(string generateId, int value, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			return UpdateInt (8, generateId, value, success, failure, @finally);
		}

		public static JsonOperation UpdateInt09(int value, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			return UpdateInt09 (Utility.GenerateId, value, success, failure, @finally);
		}

		public static JsonOperation UpdateInt09(string generateId, int value, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			return UpdateInt (9, generateId, value, success, failure, @finally);
		}

		public static JsonOperation UpdateInt10(int value, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			return UpdateInt10 (Utility.GenerateId, value, success, failure, @finally);
		}

		public static JsonOperation UpdateInt10(string generateId, int value, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			return UpdateInt (10, generateId, value, success, failure, @finally);
		}
		
		public static JsonOperation UpdateInt(int index, string generateId, int value,
			Action<JsonOperation> success,
			Action<JsonOperation> failure,
			Action<JsonOperation> @finally)
		{
			// Indexes 1 to 10 choose the matching endpoint and the post key "int01" to "int10".
			// Any other index returns null without calling failure or @finally, unlike the
			// empty-id path.
			switch (index) {
			case 1:
                return UpdateInt("http://api.backend.example:8080/LiTTLE_FiSH_Web/rest/user/updateInt01", "int01", generateId, value, success, failure, @finally);
            case 2:
                return UpdateInt("http://api.backend.example:8080/LiTTLE_FiSH_Web/rest/user/updateInt02", "int02", generateId, value, success, failure, @finally);
            case 3:
                return UpdateInt("http://api.backend.example:8080/LiTTLE_FiSH_Web/rest/user/updateInt03", "int03", generateId, value, success, failure, @finally);
            case 4:
                return UpdateInt("http://api.backend.example:8080/LiTTLE_FiSH_Web/rest/user/updateInt04", "int04", generateId, value, success, failure, @finally);
            case 5:
                return UpdateInt("http://api.backend.example:8080/LiTTLE_FiSH_Web/rest/user/updateInt05", "int05", generateId, value, success, failure, @finally);
            case 6:
                return UpdateInt("http://api.backend.example:8080/LiTTLE_FiSH_Web/rest/user/updateInt06", "int06", generateId, value, success, failure, @finally);
            case 7:
                return UpdateInt("http://api.backend.example:8080/LiTTLE_FiSH_Web/rest/user/updateInt07", "int07", generateId, value, success, failure, @finally);
            case 8:
                return UpdateInt("http://api.backend.example:8080/LiTTLE_FiSH_Web/rest/user/updateInt08", "int08", generateId, value, success, failure, @finally);
            case 9:
                return UpdateInt("http://api.backend.example:8080/LiTTLE_FiSH_Web/rest/user/updateInt09", "int09", generateId, value, success, failure, @finally);
            case 10:
                return UpdateInt("http://api.backend.example:8080/LiTTLE_FiSH_Web/rest/user/updateInt10", "int10", generateId, value, success, failure, @finally);
			default:
				return null;
			}
		}
		
		/// <summary>
		/// post names the field that carries value; for example, index 3 with value 42 posts
		/// generateId and "int03" = "42".
		/// </summary>
		public static JsonOperation UpdateInt(string url, string post, string generateId, int value,
		                                       Action<JsonOperation> success,
		                                       Action<JsonOperation> failure,
		                                       Action<JsonOperation> @finally)
		{
			JsonOperation jsonOperation = null;
			if (string.IsNullOrEmpty (generateId)) {
				if (failure != null)
					failure (null);
				
				if (@finally != null)
					@finally (null);
			} else {
				jsonOperation = JsonManager.Create (url,
				                                    success, failure, @finally,
				                                    "generateId", generateId,
				                                    post, value.ToString ());
				jsonOperation.Start ();
			}
			
			return jsonOperation;
		}

        /// <summary>
        /// Reads the slot for the enum's numeric value. The declared members reach only int01 to
        /// int04; cases 5 to 10 serve cast values. Any other value, or a null user, gives null.
        /// </summary>
        public static int? GetUserIntValue(UserIntType userInt, UserJsonObject userJsonObject)
        {
			if (userJsonObject == null) return null;
			switch ((int)userInt) {
			case 1:
				return userJsonObject.int01;
			case 2:
				return userJsonObject.int02;
			case 3:
				return userJsonObject.int03;
			case 4:
				return userJsonObject.int04;
			case 5:
				return userJsonObject.int05;
			case 6:
				return userJsonObject.int06;
			case 7:
				return userJsonObject.int07;
			case 8:
				return userJsonObject.int08;
			case 9:
				return userJsonObject.int09;
			case 10:
				return userJsonObject.int10;
			default:
				return null;
			}
		}
		
		/// <summary>
		/// ユーザー情報追加
		/// <summary>
		/// <returns>The user int.</returns>
		/// <param name="userInt">User int.</param>
		/// <param name="add">Add.</param>
		public static void AddUserInt(UserIntType userInt, int add)
		{
            // Loads the user first so the addition starts from the server's current value; the
            // typed success path also refreshes User. No failure handler is passed, so only a
            // successful load leads to an update.
            LoadUserStatus((j) => AddUserInt(userInt, add, j), null);
		}

        /// <summary>
        /// A missing slot counts as 0: with int02 at 5 and add 3 it posts 8, and with int02 null
        /// and add 3 it posts 3. The total is computed here and posted as an absolute value, and a
        /// null user skips the update.
        /// </summary>
        public static void AddUserInt(UserIntType userInt, int add, UserJsonObject userJsonObject)
        {
            if (userJsonObject == null) return;
			int? userIntValue = GetUserIntValue (userInt, userJsonObject);
            UpdateUserInt(userInt, (userIntValue == null ? 0 : (int)userIntValue) + add);
        }

		/// <summary>
		/// ユーザー情報更新(ただしjudgeを実施して、trueか、nullだったら更新を実施する)
		/// </summary>
		/// <param name="userInt">User int.</param>
		/// <param name="value">Value.</param>
		/// <param name="judge">Judge.</param>
		public static void UpdateUserInt(UserIntType userInt, int value, Func<UserJsonObject, bool> judge)
		{
			// judge receives the freshly loaded user, which may be null; a null judge lets the
			// update through without checking.
			LoadUserStatus ((ujo) =>
			{
				if (judge == null || judge(ujo))
					UpdateUserInt(userInt, value);
			}, null);
		}

		/// <summary>
		/// ユーザー情報更新
		/// <summary>
		/// <returns>The user int.</returns>
		/// <param name="userInt">User int.</param>
		/// <param name="value">Value.</param>
		public static void UpdateUserInt(UserIntType userInt, int value)
		{
			// No callbacks are attached and the returned operation is discarded. An empty
			// GenerateId stops in the UpdateInt guard, with nothing to call.
			UpdateInt ((int)userInt, Utility.GenerateId, value, null, null, null);
		}
		
		/// <summary>
		/// C# numbers these from -2: Initialize -2, StoryStart -1, StoryFinish 0, Stage 1, so
		/// progress is compared numerically in that order.
		/// </summary>
		public enum UserProgress{ Initialize = -2, StoryStart, StoryFinish, Stage = 1 }

		public static void UpdateUserProgress(UserProgress userProgress)
		{
			// Passing null makes the later-call path load the user from the server before judging.
			UpdateUserProgress (userProgress, null);
		}
		
		public static void UpdateUserProgress(UserProgress userProgress, UserJsonObject userJsonObject)
		{

			// Progress always goes to the Stage slot, int01.
			UserIntType type = UserIntType.Stage;
			int progress = (int)userProgress;
			// This PlayerPrefs key holds the one-time flag; clearing preferences makes the next
			// call unconditional again.
			string firstCallKey = "Cross.Service.UpdateUserProgress";

			//初回限定が行われalready行われているかをチェックし、まだ行われていないのならセットとセーブをして
			if (PlayerPrefs.GetInt (firstCallKey, 0) == 0) {	
				// The flag is saved before the request is sent, so the unconditional update
				// happens at most once per stored flag, whatever the request's outcome.
				PlayerPrefs.SetInt (firstCallKey, 1);
				PlayerPrefs.Save ();
				UpdateUserInt (type, progress);

			} else {	//アプリ再起動後などで初回実行済みの場合は
				// Updates only when a user is known and its stored progress is missing or lower,
				// so on this path progress only moves forward. For example, stored 1 (Stage) with
				// StoryFinish 0 sends nothing, while stored -1 with StoryFinish 0 sends 0.
				Func<UserJsonObject, bool> judgement = (ujo) =>
				{
					if (ujo == null) return false;
					int? userIntValue = GetUserIntValue (type, ujo);
					return userIntValue == null || (int)userIntValue < progress;
				};
				
				// With a user supplied by the caller, the check runs here and no load request is
				// made; otherwise UpdateUserInt loads the user first and applies the same check.
				if (userJsonObject == null) {
					UpdateUserInt (type, progress, judgement);
				} else {
					if (judgement (userJsonObject))
						UpdateUserInt (type, progress);
				}
			}
			return;
		}
		#endregion
	}
}
