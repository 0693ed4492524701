using UnityEngine;
using Facebook.MiniJSON;

namespace Cross
{
	public static class FBResultCustom
	{
		/// <summary>
		/// One-entry cache: the last result and JSON text map to the last parsed object.
		/// </summary>
		static FBResult tFBResult;
		static string tJson;
		static FacebookResult tFacebookResult = null;

		public static FacebookResult Deserialize( this FBResult result )
		{
			if( result == null || string.IsNullOrEmpty( result.Text ) )
			{
				return null;
			}

			// The same result object, matched by reference, returns the cached parse without
			// parsing again while the cached text is still its own.
			if( tFBResult == result && tJson == result.Text )
			{
				return tFacebookResult;
			}
			tFBResult = result;

			return Deserialize( result.Text );
		}

		public static FacebookResult Deserialize( string json )
		{
			if( string.IsNullOrEmpty( json ) )
			{
				return null;
			}

			if( tJson == json )
			{
				return tFacebookResult;
			}
			tJson = json;

			try
			{
				Debug.Log( json );
				// Cleared first so a throwing parse never leaves the previous result in the cache.
				tFacebookResult = null;
				tFacebookResult = LitJson.JsonMapper.ToObject<FacebookResult>( json );
				return tFacebookResult;
			}
			catch
			{
				// Malformed JSON yields null, but tJson is already set, so the same text returns
				// null from cache afterwards.
				return null;
			}
		}
	}
}
