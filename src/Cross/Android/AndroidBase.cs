/*
 * Base for singletons that each wrap one Java class, named by ClassName. The object or class
 * handle is created on first use and stored on the singleton Instance. ExistAndroidJavaObject and
 * ExistAndroidJavaClass create the handle lazily and report whether it exists. A failed creation
 * leaves the field null, so the next check tries again. The Call and CallStatic helpers check
 * first and swallow every exception; the generic forms return default(U) when the call can't be
 * made or fails.
 */
using UnityEngine;

namespace Cross.Android {
	public abstract class AndroidBase<T> : Singleton<T> where T : AndroidBase<T> {
		/// <summary>
		/// Separator that subclasses use when packing several values into one string for Java.
		/// </summary>
		protected const string Split = "_";

		private AndroidJavaObject ajo;
		private AndroidJavaClass ajc;

		protected abstract string ClassName { get; }

		private static AndroidJavaObject AJO {
			get {
				if (null == Instance) { return null; }
				return Instance.ajo;
			}
		}

		protected static bool ExistAndroidJavaObject {
			get {
				if (null == Instance) { return false; }

				if (null == Instance.ajo) {
					try {
						Instance.ajo = new AndroidJavaObject(Instance.ClassName);
					} catch {
						return false;
					}
				}

				return null != Instance.ajo;
			}
		}

		/// <summary>
		/// Typed as AndroidJavaObject, which AndroidJavaClass derives from, so CallStatic can be
		/// reached through it.
		/// </summary>
		private static AndroidJavaObject AJC {
			get {
				if (null == Instance) { return null; }
				return Instance.ajc;
			}
		}

		protected static bool ExistAndroidJavaClass {
			get {
				if (null == Instance) { return false; }

				if (null == Instance.ajc) {
					try {
						Instance.ajc = new AndroidJavaClass(Instance.ClassName);
					}
					catch {
						return false;
					}
				}

				return null != Instance.ajc;
			}
		}

		protected static void Call(string methodName, params object[] args) {
			if (!ExistAndroidJavaObject) { return; }

			try {
				AJO.Call(methodName, args);
			} catch {
			}
		}

		protected static U Call<U>(string methodName, params object[] args) {
			if (!ExistAndroidJavaObject) { return default(U); }

			try {
				return AJO.Call<U>(methodName, args);
			} catch {
				return default(U);
			}
		}

		protected static void CallStatic(string methodName, params object[] args) {
			if (!ExistAndroidJavaClass) { return; }

			try {
				AJC.CallStatic(methodName, args);
			} catch {
			}
		}

		protected static U CallStatic<U>(string methodName, params object[] args) {
			if (!ExistAndroidJavaClass) { return default(U); }

			try {
				return AJC.CallStatic<U>(methodName, args);
			} catch {
				return default(U);
			}
		}

        protected static bool Skip {
            get {
                return false;
            }
        }

		protected AndroidBase() { }
	}
}
