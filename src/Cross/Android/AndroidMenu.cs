/*
 * Packs menu items into four parallel strings, holding labels, icon numbers, target object names
 * and method names. It passes them, with the separator, to the static Java Show method. Null items
 * are skipped and add no field. Missing values in a kept item become empty fields, so positions
 * stay aligned across the four strings.
 */
using UnityEngine;

namespace Cross.Android {
	public class AndroidMenu : AndroidBase<AndroidMenu> {
		[System.Serializable]
		public class Item {
			public string text;
			public R.drawable icon;
			public GameObject target;
			public string method;
		}

		protected override string ClassName {
			get {
				return "com.obveza.utility.MenuActivity";
			}
		}

		public static void Open(AndroidMenu.Item[] item) {
			string txt = string.Empty;
			string img = string.Empty;
			string obj = string.Empty;
			string mtd = string.Empty;

			bool first = true;
			Item itm;
			for (int i = 0, length = item.Length; i < length; ++i) {
				itm = item[i];
				if (null == itm) { continue; }

				if (first) {
					first = false;
					if (!string.IsNullOrEmpty(itm.text)) {
						txt = itm.text;
					}
					if (0 != (int)itm.icon) {
						img = ((int)itm.icon).ToString();
					}
					if (null != itm.target && !string.IsNullOrEmpty(itm.target.name)) {
						obj = itm.target.name;
					}
					if (!string.IsNullOrEmpty(itm.method)) {
						mtd = itm.method;
					}
				}
				else {
					// Example: items with text "Back" and "Quit", where only the first has method
					// "Close", give txt "Back_Quit" and mtd "Close_". An icon whose value is 0
					// adds an empty field.
					txt += "_" + (!string.IsNullOrEmpty(itm.text) ? itm.text : string.Empty);
					img+= "_" + (0 != (int)itm.icon ? ((int)itm.icon).ToString() : string.Empty);
					obj += "_" + (null != itm.target && !string.IsNullOrEmpty(itm.target.name) ? itm.target.name : string.Empty);
					mtd += "_" + (!string.IsNullOrEmpty(itm.method) ? itm.method : string.Empty);
				}
			}

			CallStatic("Show", new object[] {
				txt,
				img,
				obj,
				mtd,
				Split
			});
		}
	}
}
