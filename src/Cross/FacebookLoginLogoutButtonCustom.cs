/*
 * Enables the target behaviours when FB.IsLoggedIn equals the serialized login flag and disables
 * them otherwise. It refreshes on the first Update and on any later frame where FB.IsLoggedIn
 * differs from _login. A click logs out when logged in and logs in otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Cross
{
	public class FacebookLoginLogoutButtonCustom : MonoBehaviour
	{
		[SerializeField]
		protected bool login;
		protected bool _login;
		[SerializeField]
		protected List<MonoBehaviour> target = new List<MonoBehaviour>();
		protected bool initialize = true;

		protected void Update()
		{
			if( initialize )
			{
				initialize = false;
				Refresh();
			}
			else if( FB.IsLoggedIn != _login )
			{
				Refresh();
			}
		}

		public void Refresh()
		{
			// With login set to true, a logged-out user gives false and the targets are disabled.
			var enabled = ( FB.IsLoggedIn == login );
			_login = enabled;

			for( int i = 0, max = target.Count; i < max; i++ )
			{
				if(
					target[i] == null
					|| enabled == target[i].enabled
				)
				{
					continue;
				}

				target[i].enabled = enabled;
			}
		}

		protected void OnClick()
		{
			if( FB.IsLoggedIn )
			{
				FacebookManager.Logout();
			}
			else
			{
				FacebookManager.Login();
			}
		}
	}
}
