namespace Cross.Android
{
	/// <summary>
	/// Bridge to the native class that reads the device's values.
	/// </summary>
	public class UserData : AndroidBase<UserData>
	{
		protected override string ClassName
		{
			get
			{
				return "com.obveza.utility.UserData";
			}
		}

		/// <summary>
		/// Android ID.
		/// </summary>
		public static string DeviceId
		{
			get { return CallStatic<string>("getDeviceId"); }
		}

		/// <summary>
		/// MACアドレス
		/// </summary>
		public static string MacAddress
		{
			get { return CallStatic<string>("getMacAddress"); }
		}

		/// <summary>
		/// 広告ID
		/// </summary>
		public static string AdvertisingId
		{
			get { return CallStatic<string>("getAdvertisingId"); }
		}

		/// <summary>
		/// 端末のモデル名
		/// </summary>
		public static string DeviceModel
		{
			get { return CallStatic<string>("getDeviceModel"); }
		}

		/// <summary>
		/// 端末の設定の国コード
		/// </summary>
		public static string CountryCode
		{
			get { return CallStatic<string>("getCountryCode"); }
		}

		/// <summary>
		/// SIMの国コード
		/// </summary>
		public static string CountryCodeSim
		{
			get { return CallStatic<string>("getCountryCodeSim"); }
		}

		/// <summary>
		/// SIMの国コード、なければ言語の国コード
		/// </summary>
		public static string CountryCodeSimOrLanguage
		{
			get { return CallStatic<string>("getCountryCodeSimOrLanguage"); }
		}

		/// <summary>
		/// バージョンコード
		/// </summary>
		public static int VersionCode
		{
			get { return CallStatic<int>("getVersionCode"); }
		}

		/// <summary>
		/// バージョン名
		/// </summary>
		public static string VersionName
		{
			get { return CallStatic<string>("getVersionName"); }
		}

		/// <summary>
		/// 保存先ディレクトリ (末尾に区切り文字あり)
		/// </summary>
		public static string SaveStorageDirectory
		{
			get { return CallStatic<string>("getSaveStorageDirectory"); }
		}

		/// <summary>
		/// データベースのパス
		/// </summary>
		public static string GetDatabasesDirectory(string dbName)
		{
			return CallStatic<string>("getDatabasesDirectory", dbName);
		}

		/// <summary>
		/// パッケージ名のアプリがインストールされているか
		/// </summary>
		public static bool IsExistApplicationFromPackageName(string packageName)
		{
			return CallStatic<bool>("isExistApplicationFromPackageName", packageName);
		}

		/// <summary>
		/// アプリ名を含むアプリがインストールされているか
		/// </summary>
		public static bool IsExistApplicationFromApplicationName(string applicationName)
		{
			return CallStatic<bool>("isExistApplicationFromApplicationName", applicationName);
		}
	}
}
