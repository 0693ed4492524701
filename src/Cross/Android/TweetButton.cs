/*
 * A Unity button, also active in the editor, that tweets through the installed Twitter app or, if
 * the app is missing, shows an alert dialog in Japanese or English. Set chooses the tweet text for
 * the device language at play time and rebuilds both dialogs while editing. OnValidate calls Set
 * after inspector edits. Result reports the tweet to the server with the device id and type.
 */
using UnityEngine;

namespace Cross.Android
{
	[ExecuteInEditMode]
	public class TweetButton : MonoBehaviour
	{
		[SerializeField] protected int type;
		[SerializeField] protected string text = string.Empty;
		[SerializeField] protected GameObject target;
		[SerializeField] protected string method = string.Empty;
		[SerializeField] protected AlertDialog.Paramater jpDialog;
		[SerializeField] protected AlertDialog.Paramater usDialog;
		public string jpText = string.Empty;
		public string usText = string.Empty;
		[SerializeField] protected bool @default = false;

		/// <summary>
		/// Set runs first so the text matches the current language before it is sent.
		/// </summary>
		protected virtual void OnClick()
		{
			Set();

			if(Application.isPlaying == true)
			{
				if(TwitterManager.IsExistApplication == true)
				{
					TwitterManager.Tweet(text,target,method);
				}
				else
				{
					if(Utility.Japanese == true)
					{
						if(jpDialog != null)AlertDialog.Show(jpDialog);
					}
					else
					{
						if(usDialog != null)AlertDialog.Show(usDialog);
					}
				}
			}
		}

		protected void OnValidate()
		{
			@default = false;
			Set();
		}

		protected void Awake()
		{
			// The default target is assigned only in the editor, so it is saved with the scene and
			// the tweet outcome has a receiver.
			if(Application.isPlaying == true)return;
			if(target == null)target = gameObject;
		}

		protected virtual void Set()
		{
			if(Application.isPlaying == true)
			{
				if(Utility.Japanese == true)text = jpText;
				else text = usText;
			}
			else
			{
				// Dialog parameters are recreated on every edit-mode Set, replacing whatever the
				// inspector held.
				jpDialog = new AlertDialog.Paramater(R.drawable.ic_dialog_alert,"Twitterがインストールされていません。",string.Empty,new AlertDialog.Paramater.Button("OK",null,string.Empty,string.Empty),null,null);
				usDialog = new AlertDialog.Paramater(R.drawable.ic_dialog_alert,"Twitter is not installed.",string.Empty,new AlertDialog.Paramater.Button("OK",null,string.Empty,string.Empty),null,null);
			}
		}

		private void Result(string param)
		{
			// No success, failure or finally callbacks are passed.
			TwitterService.Tweet(Utility.DeviceId,type,null,null,null);
		}
	}
}
