/*
 * Exposes device and app information by passing through to Cross.Android.UserData. It also stores
 * two ids: a generate id in a text file in the save directory, and a device id fallback in
 * PlayerPrefs.
 */
using UnityEngine;

public static class Utility
{
	#region プロパティ

	/// <summary>
	/// 日本人か？
	/// </summary>
	public static bool Japanese
	{
		get
		{
			// Lower-cases the country code before comparing, so "JP" and "jp" both count.
			return CountryCode.ToLower() == "jp";
		}
	}

	/// <summary>
	/// 広告ID
	/// </summary>
	public static string AdvertisingId
	{
		get { return Cross.Android.UserData.AdvertisingId; }
	}

	private const string GenerateIdFile = "GenerateId.txt";
	/// <summary>
	/// Updated only when the getter reads the file. The setter writes the file without changing
	/// this field.
	/// </summary>
	private static string generateId = string.Empty;

	public static string GenerateId
	{
		get
		{
			// The directory string is joined directly to the file name with no separator added.
			string generateIdPath = SaveStorageDirectory + GenerateIdFile;
			Debug.Log( "GenerateId Read : " + generateIdPath );
			if ( System.IO.File.Exists( generateIdPath ) )
			{
				using (System.IO.StreamReader sr = new System.IO.StreamReader( generateIdPath ))
				{
					generateId = sr.ReadToEnd();
					sr.Close();
				}

				return generateId;
			}
			// Returns null when the file is missing. MapScene treats null or empty as not
			// registered.
			return null;
		}

		set
		{
			if ( value == null )
			{
				// A null id is written as an empty file.
				value = string.Empty;
			}
			string generateIdPath = SaveStorageDirectory + GenerateIdFile;

			Debug.Log( "GenerateId Write : " + generateIdPath );
			// The file is first created through FileCustom.Create and closed. Then it is reopened
			// for overwrite. If Create returns null, nothing is written.
			System.IO.FileStream fs = Cross.FileCustom.Create( generateIdPath );
			if ( fs != null )
			{
				fs.Close();

				using (System.IO.StreamWriter sw = new System.IO.StreamWriter( generateIdPath, false ))
				{
					int i = 0, c = value.Length;
					for ( ; i < c; ++i )
					{
						// Writes the id one character at a time, with no newline added.
						sw.Write( value[i] );
					}
					sw.Close();
				}
			}
		}
	}

	/// <summary>
	/// SAVE_ID生成キー
	/// 保存されているデータを呼び出す
	/// </summary>
	private const string DeviceIdKey = "Utility.DeviceIdKey";

	/// <summary>
	/// デバイスID
	/// </summary>
	public static string DeviceId
	{
		get
		{
			// Tries the Android ID first, then MacAddress, and only then the PlayerPrefs value. So
			// the setter's value is read back only when both device values are empty.
			string deviceId = string.Empty;

			// Android IDを拾う
			deviceId = Cross.Android.UserData.DeviceId;
			if ( !string.IsNullOrEmpty( deviceId ) )
			{
				return deviceId;
			}

			// MACアドレスを拾う
			deviceId = Cross.Android.UserData.MacAddress;
			if ( !string.IsNullOrEmpty( deviceId ) )
			{
				return deviceId;
			}

			// PreferenceはAndroidのみ保存後も有効
			deviceId = PlayerPrefs.GetString( DeviceIdKey, string.Empty );
			return deviceId;
		}

		set
		{
			// Saves at once, so the value persists even if the app ends right after.
			PlayerPrefs.SetString( DeviceIdKey, value );
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// デバイスモデル
	/// </summary>
	public static string DeviceModel
	{
		get { return Cross.Android.UserData.DeviceModel; }
	}

	/// <summary>
	/// 国<コード (2文字の小文字, ISO 国コード等 )
	/// </summary>
	public static string CountryCode
	{
		get { return Cross.Android.UserData.CountryCode; }
	}

	/// <summary>
	/// 国<コード (2文字の小文字, ISO 国コード等 )
	/// </summary>
	public static string CountryCodeSim
	{
		get { return Cross.Android.UserData.CountryCodeSim; }
	}

	/// <summary>
	/// 国<コード (2文字の小文字, ISO 国コード等 )
	/// </summary>
	public static string CountryCodeSimOrLanguage
	{
		get { return Cross.Android.UserData.CountryCodeSimOrLanguage; }
	}

	/// <summary>
	/// バージョンコード
	/// </summary>
	public static int VersionCode
	{
		get { return Cross.Android.UserData.VersionCode; }
	}

	/// <summary>
	/// バージョン名
	/// </summary>
	public static string VersionName
	{
		get { return Cross.Android.UserData.VersionName; }
	}

	/// <summary>
	/// 保存先ディレクトリ
	/// </summary>
	public static string SaveStorageDirectory
	{
		// Base directory for GenerateId.txt, concatenated as-is with the file name.
		get { return Cross.Android.UserData.SaveStorageDirectory; }
	}

	/// <summary>
	/// データベースディレクトリ取得
	/// </summary>
	/// <returns>The save path.</returns>
	public static string GetDatabasesDirectory(string dbName)
	{
		// Passes the database name through to get its directory.
		return Cross.Android.UserData.GetDatabasesDirectory( dbName );
	}

	#endregion
}
