/*
 * Persistent singleton whose Finish method quits the application.
 */
using UnityEngine;

namespace Cross.Android {
	public class AndroidManager : SingletonDontDestroy<AndroidManager> {
		private void Finish() {
			Application.Quit();
		}
	}
}
