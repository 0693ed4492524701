/*
 * Shows a native Android alert dialog from Unity. Paramater holds an icon, a title, a message, up
 * to three optional buttons and extra values, and the first Show unpacks it into the flat second
 * Show. That overload joins the extra values into one string and calls the Java "show" method
 * through AndroidBase. Each button's GameObject is passed only by its name, together with the
 * button's method and value strings. Nothing is sent when the Java object can't be created, and
 * exceptions from the call are swallowed.
 */
using UnityEngine;

namespace Cross.Android {
	public class AlertDialog : AndroidBase<AlertDialog> {
		/// <summary>
		/// Serializable, so a dialog can be set up in the Inspector through the private
		/// SerializeField fields; the constructors fill the same fields from code.
		/// </summary>
		[System.Serializable]
		public class Paramater {
			/// <summary>
			/// One dialog button: its label, plus the GameObject, method name and value string that
			/// Show forwards to Java for it.
			/// </summary>
			[System.Serializable]
			public class Button {
				[SerializeField]
				private string text = string.Empty;
				[SerializeField]
				private GameObject gameObject;
				[SerializeField]
				private string method = string.Empty;
				[SerializeField]
				private string value = string.Empty;

				public Button() { }

				public Button(string text, GameObject gameObject, string method, string value) {
					this.text = text;
					this.gameObject = gameObject;
					this.method = method;
					this.value = value;
				}

				public string Text { get { return text; } }
				
				public GameObject GameObject { get { return gameObject; } }
				
				public string Method { get { return method; } }
				
				public string Value { get { return value; } }
			}

			[SerializeField]
			private R.drawable icon = R.drawable.ic_dialog_alert;
			[SerializeField]
			private string title = string.Empty;
			[SerializeField]
			private string message = string.Empty;
			[SerializeField]
			private Button positiveButton;
			[SerializeField]
			private Button neutralButton;
			[SerializeField]
			private Button negativeButton;
			/// <summary>
			/// This field has no SerializeField, so extra values set in code are not kept in
			/// serialized data. Show joins them with Split.
			/// </summary>
			private object[] @params;
			
			public Paramater() { }

			public Paramater(R.drawable icon, string title, string message,
				Button positiveButton, Button neutralButton, Button negativeButton, params object[] @params
			) {
				this.icon = icon;
				this.title = title;
				this.message = message;
				this.positiveButton = positiveButton;
				this.neutralButton = neutralButton;
				this.negativeButton = negativeButton;
				this.@params = @params;
			}

			public R.drawable Icon { get { return icon; } }

			public string Title { get { return title; } }
			
			public string Message { get { return message; } }
			
			public Button PositiveButton { get { return positiveButton; } }
			
			public Button NeutralButton { get { return neutralButton; } }
			
			public Button NegativeButton { get { return negativeButton; } }
			
			public object[] Params { get { return @params; } }
		}

		protected override string ClassName {
			get {
				return "com.obveza.utility.Dialog";
			}
		}

		/// <summary>
		/// A null parameter sends nothing. An absent button leaves its text, method and value as
		/// empty strings and its GameObject null. For example, a dialog with only positive and
		/// negative buttons sends empty neutral fields.
		/// </summary>
		public static void Show(AlertDialog.Paramater paramater) {
			if (null == paramater) { return; }

			string positiveText = string.Empty;
			string neutralText = string.Empty;
			string negativeText = string.Empty;

			GameObject positiveGameObject = null;
			GameObject neutralGameObject = null;
			GameObject negativeGameObject = null;

			string positiveMethod = string.Empty;
			string neutralMethod = string.Empty;
			string negativeMethod = string.Empty;

			string positiveValue = string.Empty;
			string neutralValue = string.Empty;
			string negativeValue = string.Empty;

			Paramater.Button button = null;

			button = paramater.PositiveButton;
			if (null != button) {
				positiveText = button.Text;
				positiveGameObject = button.GameObject;
				positiveMethod = button.Method;
				positiveValue = button.Value;
			}

			button = paramater.NeutralButton;
			if (null != button) {
				neutralText = button.Text;
				neutralGameObject = button.GameObject;
				neutralMethod = button.Method;
				neutralValue = button.Value;
			}

			button = paramater.NegativeButton;
			if (null != button) {
				negativeText = button.Text;
				negativeGameObject = button.GameObject;
				negativeMethod = button.Method;
				negativeValue = button.Value;
			}

			// The icon enum is sent as its integer value.
			Show(
				(int)paramater.Icon,
				paramater.Title,
                paramater.Message,
				positiveText,
				positiveGameObject,
				positiveMethod,
				positiveValue,
				neutralText,
				neutralGameObject,
				neutralMethod,
				neutralValue,
				negativeText,
				negativeGameObject,
				negativeMethod,
				negativeValue,
				paramater.Params
			);
		}

		public static void Show(
			int icon, 
			string title, 
			string message, 
			string positiveText, 
			GameObject positiveGameObject, 
			string positiveMethod,
			string positiveValue,
			string neutralText, 
			GameObject neutralGameObject, 
			string neutralMethod,
			string neutralValue,
			string negativeText, 
			GameObject negativeGameObject, 
			string negativeMethod, 
			string negativeValue,
			params object[] @params
		) {
			// Both guards run before any string is built, so no work is done when the Java object
			// is unavailable.
			if (Skip) { return; }
			if (!ExistAndroidJavaObject) { return; }

			string joinedParams = string.Empty;

			// Extra params are joined with Split; a null entry stands as an empty field, e.g. {1,
			// null, 3} gives "1__3" and {null, 3} gives "_3".
			if (null != @params && @params.Length > 0) {
				for (int i = 0, length = @params.Length; i < length; ++i) {
					if (null == @params[i]) { if (0 < i) { joinedParams += Split; } }
					else if (0 == i) { joinedParams += @params[i].ToString(); }
					else { joinedParams += Split + @params[i].ToString(); }
				}
			}

			// The Java method receives these arguments by position: icon, title and message, then
			// text, object name, method and value for the positive, neutral and negative buttons
			// in that order, and the joined values last. A null GameObject is sent as an empty
			// name.
			try {
				Call(
					"show",
					icon,
					title,
					message,
					positiveText,
					null == positiveGameObject ? string.Empty : positiveGameObject.name,
					positiveMethod,
					positiveValue,
					neutralText,
					null == neutralGameObject ? string.Empty : neutralGameObject.name,
					neutralMethod,
					neutralValue,
					negativeText,
					null == negativeGameObject ? string.Empty : negativeGameObject.name,
					negativeMethod,
					negativeValue,
					joinedParams
				);
			} catch {
			}
		}
	}
}
