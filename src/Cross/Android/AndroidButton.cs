/*
 * On Android, runs Execute when the configured key goes down or ForceExecute was called, then
 * blocks further runs for Span seconds. Resuming from pause clears that wait.
 */
using UnityEngine;

namespace Cross.Android {
	public abstract class AndroidButton : MonoBehaviour {
		[SerializeField]
        private KeyCode keyCode;
		public const float Span = 1f;
		private float span;
		private bool execute;

		protected KeyCode KeyCode {
			get {
				return keyCode;
			}
			set {
				keyCode = value;
			}
		}

		public void ForceExecute() {
			execute = true;
		}

		protected virtual void OnApplicationPause(bool pause) {
			if (!pause) { span = 0; }
		}
		
		protected virtual void LateUpdate() {
			if (RuntimePlatform.Android != Application.platform) { return; }

			if (span > 0) { span -= Time.deltaTime; }

			// Key presses during the wait are lost, while a ForceExecute request stays set and
			// fires once the wait ends.
			if (span <= 0) {
				if (execute || Input.GetKeyDown(KeyCode)) {
					execute = false;
					span = Span;
					Execute();
				}
			}
		}

		protected abstract void Execute();
	}
}
