using UnityEngine;

namespace Cross
{
	/// <summary>
	/// One component of T: the scene's, else one made on a new GameObject.
	/// </summary>
	public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
	{
		private static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType<T>();
					if (instance == null)
					{
						instance = new GameObject(typeof(T).Name).AddComponent<T>();
					}
				}
				return instance;
			}
		}

		/// <summary>
		/// Registers this as the instance; true when another instance already exists (the caller
		/// decides what becomes of this one).
		/// </summary>
		protected bool Awake()
		{
			if (instance == null)
			{
				instance = (T)this;
				return false;
			}
			return instance != this;
		}
	}
}
