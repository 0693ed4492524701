/*
 * A button component that sends a Facebook app request with its serialized title and message and
 * an empty recipient array, then forwards the result to one static handler shared by every
 * instance.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Cross
{
	public class FacebookAppRequestButton : MonoBehaviour
	{
		[SerializeField]
		string title = string.Empty;
		[SerializeField]
		string message = string.Empty;

		static System.Action<FBResult> callbackEvent = null;
		public static System.Action<FBResult> CallbackEvent{
			private get
			{
				return callbackEvent;
			}
			set
			{
				// Removing before adding keeps a handler from being registered twice, and
				// assignment adds to the existing handlers rather than replacing them.
				callbackEvent -= value;
				callbackEvent += value;
			}
		}

		void OnClick()
		{
			FacebookManager.AppRequest( title, message, Callback, new string[0] );
		}

		protected void Callback( FBResult result )
		{
			Debug.Log( "AppRequestButton.Callback" );

			if( CallbackEvent != null )
			{
				CallbackEvent( result );
			}
		}
	}
}
