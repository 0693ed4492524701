using UnityEngine;

namespace Cross
{
	/// <summary>
	/// A singleton whose first instance survives scene loads.
	/// </summary>
	public abstract class SingletonDontDestroy<T> : Singleton<T> where T : SingletonDontDestroy<T>
	{
		/// <summary>
		/// As Singleton's Awake; the first instance is kept across scene loads.
		/// </summary>
		protected new bool Awake()
		{
			if (base.Awake())
			{
				return true;
			}
			DontDestroyOnLoad(gameObject);
			return false;
		}
	}
}
