using UnityEngine;
using Facebook.MiniJSON;

namespace Cross
{
	public static class FBResultCustom
	{
		/// <summary>
		/// One-entry cache: the last result and JSON text map to the last parsed object.
		/// </summary>
		static FBResult cachedFBResult;
		static string cachedJson;
		static FacebookResult cachedFacebookResult = null;

		public static FacebookResult Deserialize( this FBResult result )
		{
			if( result == null || string.IsNullOrEmpty( result.Text ) )
			{
				return null;
			}

			// The same result object, matched by reference, returns the cached parse without
			// parsing again while the cached text is still its own.
			if( cachedFBResult == result && cachedJson == result.Text )
			{
				return cachedFacebookResult;
			}
			cachedFBResult = result;

			return Deserialize( result.Text );
		}

		public static FacebookResult Deserialize( string json )
		{
			if( string.IsNullOrEmpty( json ) )
			{
				return null;
			}

			if( cachedJson == json )
			{
				return cachedFacebookResult;
			}
			cachedJson = json;

			try
			{
				Debug.Log( json );
				// Cleared first so a throwing parse never leaves the previous result in the cache.
				cachedFacebookResult = null;
				cachedFacebookResult = LitJson.JsonMapper.ToObject<FacebookResult>( json );
				return cachedFacebookResult;
			}
			catch
			{
				// Malformed JSON yields null, but cachedJson is already set, so the same text returns
				// null from cache afterwards.
				return null;
			}
		}
	}
}
