/*
 * Shows a quit confirmation when triggered. The Japanese dialog is used when UserData.CountryCode
 * equals "jp" in any case, and the English one otherwise. Both dialogs are stored as serialized
 * data. Their yes buttons name Positive, which quits the app; their no buttons name Negative,
 * which does nothing.
 */
using UnityEngine;

namespace Cross.Android {
	[ExecuteInEditMode]
	public class AndroidButtonDialogQuit : AndroidButton {
		[SerializeField]
		private AlertDialog.Paramater jp;
		
		[SerializeField]
		private AlertDialog.Paramater us;

		private void Start() {
            // Start returns at once in play mode, so only an edit-mode Start rebuilds both
            // dialogs, overwriting Inspector edits each time. In play mode the stored values are
            // used.
            if (Application.isPlaying) { return; }

			jp = new AlertDialog.Paramater(
				R.drawable.ic_dialog_alert,
				"確認",
				"アプリを終了しますか？",
				new AlertDialog.Paramater.Button(
					"はい",
					gameObject,
					"Positive",
					string.Empty
				),
				null,
				new AlertDialog.Paramater.Button (
					"いいえ",
					gameObject,
					"Negative",
					string.Empty
				)
			);

			us = new AlertDialog.Paramater(
				R.drawable.ic_dialog_alert,
				"Check",
				"App Exit?",
				new AlertDialog.Paramater.Button(
					"Yes",
					gameObject,
					"Positive",
					string.Empty
				),
				null,
				new AlertDialog.Paramater.Button (
					"No",
					gameObject,
					"Negative",
					string.Empty
				)
			);
		}

		protected override void Execute() {
			if (UserData.CountryCode.ToLower() == "jp") {
				AlertDialog.Show(jp);
			} else {
				AlertDialog.Show(us);
			}
		}

		private void Positive() {
			Application.Quit();
		}

		private void Negative() {
		}
	}
}
