/*
 * When triggered, opens the Java menu with the configured items, waiting until the end of the
 * frame first. OnValidate pads the list up to MenuCount items.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Cross.Android {
	public class AndroidButtonMenuQuit : AndroidButton {
		[SerializeField]
		private List<AndroidMenu.Item> item = new List<AndroidMenu.Item>(MenuCount);

		public const int MenuCount = 6;

		private void OnValidate() {
			if (null == item) {
				item = new List<AndroidMenu.Item>(MenuCount);
			}

			if (item.Count < MenuCount) {
				// Adds MenuCount minus Count items. With 2 items, i runs from 1 to 4 and adds 4,
				// giving 6. Lists of MenuCount or more are left as they are.
				for (int i = item.Count - 1; i < (MenuCount - 1); ++i) {
					item.Add(new AndroidMenu.Item());
				}
			}
		}

		protected override void Execute() {
			StartCoroutine(Thread(item.ToArray()));
		}

		private IEnumerator Thread(params AndroidMenu.Item[] item) {
			if (null == item || item.Length <= 0) {
				yield break;
			}

			yield return new WaitForEndOfFrame();

			AndroidMenu.Open(item);
		}
	}
}
