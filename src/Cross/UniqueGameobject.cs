/*
 * Destroys this duplicate and its game object when the singleton Instance lives elsewhere.
 */
using UnityEngine;

namespace Cross
{
	public class UniqueGameobject : Singleton<UniqueGameobject>
	{
		void Awake()
		{
			if( base.Awake() && gameObject != Instance.gameObject )
			{
				Destroy( this );
				GameObjectCustom.Destroy( gameObject );
			}
		}
	}
}
