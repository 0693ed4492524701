/*
 * A button component that logs into Facebook and shows the toggle objects only while the user is
 * logged out. If Facebook is not yet initialized on enable, it stores a delegate that Update runs
 * each frame. Once initialization is seen, that delegate clears itself and applies Switch.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cross;

namespace Cross
{
	public class FacebookLoginButton : MonoBehaviour
	{
		[SerializeField]
		protected List<GameObject> toggle;
		protected System.Action update;

		protected void OnEnable()
		{
			if( FacebookManager.Initialized )
			{
				Switch();
			}
			else
			{
				update = delegate
				{
					if( FacebookManager.Initialized )
					{
						update = null;
						Switch();
					}
				};
			}
		}

		protected void Update()
		{
			if( update == null )
			{
				return;
			}
			update();
		}
	
		protected void OnClick()
		{
			if( FB.IsLoggedIn )
			{
				gameObject.SetActive( false );
				return;
			}

			FacebookManager.Login( ( FBResult result ) =>
			{
				if( FB.IsLoggedIn )
				{
					// The callback may run after this component is destroyed, and Unity's
					// overloaded comparison makes a destroyed component equal null.
					if( this != null )
					{
						if( gameObject != null )
						{
							gameObject.SetActive( false );
						}
					}
					LoginComplete();
				}
			} );
		}

		protected void LoginComplete()
		{
			Switch();
		}

		protected void Switch()
		{
			if( toggle != null && toggle.Count > 0 )
			{
				// Logged in gives false, so every listed object is hidden.
				var active = !FB.IsLoggedIn;

				for( int i = 0, max = toggle.Count; i < max; i++ )
				{
					if( toggle[i] == null )
					{
						continue;
					}

					toggle[i].SetActive( active );
				}
			}
		}
	}
}
