/*
 * A button component that posts a Facebook feed entry, choosing the Japanese or US title and text
 * by Utility.Japanese. Set copies the chosen pair into linkName and linkDescription on validation,
 * on enable and again before each post, so those serialized fields are always overwritten. The
 * callback only logs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Cross
{
	public class FacebookFeedButton : MonoBehaviour
	{
		[SerializeField]
		protected string linkName;
		[SerializeField]
		protected string linkDescription;
		[SerializeField]
		protected string imageUrl;
		[SerializeField]
		protected bool errorDialog;

		public string jpTitle = string.Empty;
		public string jpText = string.Empty;
		public string usTitle = string.Empty;
		public string usText = string.Empty;

		void OnValidate()
		{
			Set();
		}

		void OnEnable()
		{
			Set();
		}

		void Set()
		{
			if( Utility.Japanese )
			{
				linkName = jpTitle;
				linkDescription = jpText;
			}
			else
			{
				linkName = usTitle;
				linkDescription = usText;
			}
		}

		protected virtual void OnClick()
		{
			Set();

			FacebookManager.Feed( linkName, linkDescription, imageUrl, Callback );
		}

		void Callback( FBResult result )
		{
			Debug.Log( "FacebookFeedButton.Callback" );
		}
	}
}
