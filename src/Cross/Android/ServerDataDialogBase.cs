/*
 * Shows server-defined dialogs. LoadData fetches the entry list once through Service.LoadDialog
 * and caches it in a static field. ActiveDialogDto then picks the first entry with this
 * component's DialogId that passes JudgeDialogIfType. SetDialog builds an AlertDialog.Paramater
 * from that entry's Japanese or English fields. ShowDialog checks the active flag, the date range,
 * the language and a display count kept in PlayerPrefs before showing. Button presses come back by
 * id and end in OnCommonButton.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Cross.Android {
	public abstract class ServerDataDialogBase : MonoBehaviour {
		/// <summary>
		/// One PlayerPrefs key holds the remaining display count, shared by every instance and
		/// every dialog id.
		/// </summary>
		private const string CountTypeKey = "Cross.ServerDataDialogBase.CountTypeKey";
		
		protected DialogJsonObject.DialogDto LastDialogDto { get; private set; }

		/// <summary>
		/// Pairs the id sent as a button value with the entry it was built from, so a button press
		/// reaches the right entry.
		/// </summary>
		public struct KeyValue {
			public string Id { get; private set; }
			
			public DialogJsonObject.DialogDto DialogDto { get; private set; }

			public KeyValue(string id, DialogJsonObject.DialogDto dialogDto) : this() {
				Id = id;
				DialogDto = dialogDto;
			}
		}

		/// <summary>
		/// Gains one pair each time SetDialog finds an entry; nothing here removes pairs.
		/// </summary>
		private List<KeyValue> _keyValue = new List<KeyValue>();

		[SerializeField]
		private DialogId dialogId;
		
		[SerializeField]
		protected bool onEnable = false;
		
		[SerializeField]
		protected bool onClick = false;
		
		/// <summary>
		/// Overriding this to false leaves display to the ShowDialog hook alone.
		/// </summary>
		public virtual bool UseAlertDialog {
			get { return true; }
		}
		
		/// <summary>
		/// Static, so it holds the parameter last built by any instance.
		/// </summary>
		public static AlertDialog.Paramater Dialog { get; private set; }
		
		public static DialogJsonObject DialogJsonObject { get; private set; }

		public DialogId DialogId {
			get { return dialogId; }
		}

		/// <summary>
		/// Null when no data is loaded or no entry qualifies. When several entries pass, list order
		/// decides.
		/// </summary>
		public virtual DialogJsonObject.DialogDto ActiveDialogDto {
			get {
				List<DialogJsonObject.DialogDto> list = GetGroupByDialogDto();
				if (null == list || list.Count == 0) {
					return null;
				}
	
				for (int i = 0, ii = list.Count; i < ii; ++i) {
					if (null == list[i]) { continue; }
	
					if (JudgeDialogIfType(list[i])) {
						return list[i];
					}
				}
	
				return null;
			}
		}
		
		public List<DialogJsonObject.DialogDto> GetGroupByDialogDto() {
			return GetGroupByDialogDto(DialogId);
		}

		/// <summary>
		/// Returns null when no data is loaded. Otherwise it returns a list, possibly empty, of
		/// entries whose id equals dialogId; entries with no id are left out.
		/// </summary>
		public virtual List<DialogJsonObject.DialogDto> GetGroupByDialogDto(DialogId dialogId) {
			if (null == DialogJsonObject
				|| null == DialogJsonObject.list
				|| DialogJsonObject.list.Length == 0) {
				return null;
			}

			List<DialogJsonObject.DialogDto> list = new List<DialogJsonObject.DialogDto>();

			DialogJsonObject.DialogDto dto;
			for (int j = 0, jj = DialogJsonObject.list.Length; j < jj; ++j) {
				dto = DialogJsonObject.list[j];
				if (null == dto) { continue; }
				if (null == dto.id) { continue; }
				if ((int)dialogId != dto.id.Value) { continue; }

				list.Add(dto);
			}

			return list;
		}

		/// <summary>
		/// Indexes the whole list, not the id-filtered group. An index at or past the end gives
		/// null.
		/// </summary>
		protected DialogJsonObject.DialogDto GetDialogDto(int index) {
			if (null == DialogJsonObject
			    || null == DialogJsonObject.list
			    || DialogJsonObject.list.Length <= index) {
				return null;
			}

			return DialogJsonObject.list[index];
		}

		/// <summary>
		/// Without onEnable, the data is still requested, so it is cached before a later click.
		/// </summary>
		protected virtual void OnEnable() {
			if (onEnable) {
				ShowDialog();
			}
			else {
				LoadData(null);
			}
		}

		public virtual void OnClick() {
			if (onClick) {
				ShowDialog();
			}
		}
		
		public virtual void ShowDialog() {
			ShowDialog(DialogId);
		}

		private void ShowDialog(DialogId dialogId) {
			SetDialog(dialogId, (_dialogId, _paramater, _dialogDto) => {
				if (null == _dialogDto) { return; }

				// Local time, compared with the entry's start and end bounds.
				System.DateTime time = System.DateTime.Now;
				
				int baseCountType;
				int countType;
				bool japanese;

				//システムの初期設定値
				baseCountType = _dialogDto.countType == null ? (int)CountType.毎起動時表示 : (int)_dialogDto.countType;
				//端末保存の現在数値
				countType = PlayerPrefs.GetInt(CountTypeKey, baseCountType);
				//日本語の場合
				japanese = Utility.Japanese;

				//無効の場合
				if (_dialogDto.active != 1

					//時間が開始前の場合
					|| time < _dialogDto.startDatetime

					//時間が終了済みの場合
					|| _dialogDto.endDatetime < time

					//表示対象外の言語の場合
					|| (!japanese && 1 == _dialogDto.countryType) || (japanese && 2 == _dialogDto.countryType)

					//表示回数が-2、または表示情報がnullの場合
					|| countType == (int)CountType.以降表示しない || _paramater == null) {
					return;
				}

				// Example: start count 3, nothing stored yet. The first show stores 2 and the
				// second stores 1. The third reaches 0 and stores 以降表示しない, so a fourth call
				// returns above. A stored count at or below zero that is not 以降表示しない shows again
				// without being changed.
				if (baseCountType == (int)CountType.毎起動時表示) {
					//初期設定値が常に表示の場合
					countType = baseCountType;
					PlayerPrefs.SetInt(CountTypeKey, countType);
					PlayerPrefs.Save();
				}
				else if (countType > 0) {
					//端末保存の現在数値が1以上の場合、1減らして格納
					countType--;
					if (countType == 0) {
						//層数値が0の場合、-2を格納して非表示とする
						countType = (int)CountType.以降表示しない;
					}
					PlayerPrefs.SetInt(CountTypeKey, countType);
					PlayerPrefs.Save();
				}
				
				// The hook runs before the native dialog, and it also runs when UseAlertDialog is
				// false.
				ShowDialog(_dialogId, _paramater, _dialogDto);
				if (UseAlertDialog) {
					AlertDialog.Show(_paramater);
				}
			});
		}

		protected virtual void ShowDialog(DialogId dialogId, AlertDialog.Paramater paramater, DialogJsonObject.DialogDto dialogDto) {
		}
		
		/// <summary>
		/// The entry comes from ActiveDialogDto, which uses this component's DialogId; the dialogId
		/// argument is only passed on to result. Nothing is reported when no entry qualifies.
		/// </summary>
		public virtual void SetDialog(DialogId dialogId, System.Action<DialogId, AlertDialog.Paramater, DialogJsonObject.DialogDto> result) {
			LoadData((jo) => {
				DialogJsonObject.DialogDto dto = ActiveDialogDto;
				if (null == dto) { return; }
				
				LastDialogDto = dto;

				// A fresh id for each build is sent as every button's value, and CallButtonMethod
				// uses it to find this entry again.
				string id = System.Guid.NewGuid().ToString();

				_keyValue.Add(new KeyValue(id, dto));
				
				// Icon 0 is sent. A button whose active flag is 0 becomes null, so
				// AlertDialog.Show sends empty strings for it.
				if (Utility.Japanese) {
					Dialog = new AlertDialog.Paramater(
							(R.drawable)0//アイコン
							, dto.title//タイトル
							, dto.message//コンテンツ
							, dto.leftActive == 0 ? null : new AlertDialog.Paramater.Button(//左ボタン
								dto.leftText
								, gameObject
								, "LeftButtonListner"
								, id
							)
							, dto.centerActive == 0 ? null : new AlertDialog.Paramater.Button(//中央ボタン
								dto.centerText
								, gameObject
								, "CenterButtonListner"
								, id
							)
							, dto.rightActive == 0 ? null : new AlertDialog.Paramater.Button(//右ボタン
								dto.rightText
								, gameObject
								, "RightButtonListner"
								, id
							)
						);
				}
				else {
					Dialog = new AlertDialog.Paramater(
							(R.drawable)0//アイコン
							, dto.titleEn//タイトル
							, dto.messageEn//コンテンツ
							, dto.leftActive == 0 ? null : new AlertDialog.Paramater.Button(//左ボタン
								dto.leftTextEn
								, gameObject
								, "LeftButtonListner"
								, id
							)
							, dto.centerActive == 0 ? null : new AlertDialog.Paramater.Button(//中央ボタン
								dto.centerTextEn
								, gameObject
								, "CenterButtonListner"
								, id
							)
							, dto.rightActive == 0 ? null : new AlertDialog.Paramater.Button(//右ボタン
								dto.rightTextEn
								, gameObject
								, "RightButtonListner"
								, id
							)
						);
				}
				
				if (null != result) {
					result(dialogId, Dialog, dto);
				}
			});
		}
		
		/// <summary>
		/// A load starts whenever nothing is cached, so calls made before the first answer each
		/// start one. A null answer leaves the cache empty for the next call.
		/// </summary>
		public static void LoadData(System.Action<DialogJsonObject> result) {
            if (null == DialogJsonObject) {
                System.Action<DialogJsonObject> res = (jo) => {
                    DialogJsonObject = jo;
                    if (null != result) { result(DialogJsonObject); }
                };

                Service.LoadDialog(res);

            } else if (null != result) {
                result(DialogJsonObject);
            }
		}

		/// <summary>
		/// These names are the method strings set in SetDialog, and each listener receives the id
		/// sent as the button value.
		/// </summary>
		private void LeftButtonListner(string id) {
			CallButtonMethod(id, OnLeftButton);
		}

		private void CenterButtonListner(string id) {
			CallButtonMethod(id, OnCenterButton);
		}

		private void RightButtonListner(string id) {
			CallButtonMethod(id, OnRightButton);
		}

		/// <summary>
		/// Uses the current ActiveDialogDto, not an entry found by id.
		/// </summary>
		public virtual void OnLeftButton() {
			OnLeftButton(ActiveDialogDto);
		}
		
		/// <summary>
		/// The count changes before the null check, so it changes even when there is no entry.
		/// </summary>
		protected virtual void OnLeftButton(DialogJsonObject.DialogDto dialogDto) {
			//前回「以降表示しない」を押下した場合
			if (PlayerPrefs.GetInt (CountTypeKey) == (int)CountType.否表示ボタン押下後) {
				PlayerPrefs.SetInt(CountTypeKey, (int)CountType.以降表示しない);
				PlayerPrefs.Save();
			}

			if(dialogDto == null) { return; }
			OnCommonButton(dialogDto.leftType, dialogDto.leftInt, dialogDto.leftString);
		}

		public virtual void OnCenterButton() {
			OnCenterButton(ActiveDialogDto);
		}

		
		protected virtual void OnCenterButton(DialogJsonObject.DialogDto dialogDto) {
			if(dialogDto == null) { return; }
			OnCommonButton (dialogDto.centerType, dialogDto.centerInt, dialogDto.centerString);
		}

		public virtual void OnRightButton() {
			OnRightButton(ActiveDialogDto);
		}

		protected virtual void OnRightButton(DialogJsonObject.DialogDto dialogDto) {
			if(dialogDto == null) { return; }
			OnCommonButton (dialogDto.rightType, dialogDto.rightInt, dialogDto.rightString);
		}

		/// <summary>
		/// A null type becomes None and a null number becomes 0.
		/// </summary>
		private void OnCommonButton(int? buttonType, int? _int, string _string) {
			OnCommonButton(null == buttonType ? DialogButtonType.None : (DialogButtonType)buttonType.Value, null == _int ? 0 : _int.Value, _string);
		}

		/// <summary>
		/// Url opens _string and ApplicationQuit quits. Other types do nothing here, and _int is
		/// left for overrides.
		/// </summary>
		protected virtual void OnCommonButton(DialogButtonType buttonType, int _int, string _string) {
			switch(buttonType){
				case DialogButtonType.None: 				break;
				case DialogButtonType.Url:					Application.OpenURL(_string);					break;
				case DialogButtonType.ApplicationQuit:		Application.Quit();								break;
			}
		}

		/// <summary>
		/// An id not found in _keyValue does nothing.
		/// </summary>
		private void CallButtonMethod(string id, System.Action<DialogJsonObject.DialogDto> listner) {
			if (null == listner) { return; }

			KeyValue result;
			if (GetKeyValue(id, out result)) {
				listner(result.DialogDto);
			}
		}

		/// <summary>
		/// Linear search returning the first pair with this id. On a miss, keyValue is a default
		/// pair with null fields.
		/// </summary>
		private bool GetKeyValue(string id, out KeyValue keyValue) {
			for (int i = 0, ii = _keyValue.Count; i < ii; ++i) {
				if (_keyValue[i].Id == id) {
					keyValue = _keyValue[i];
					return true;
				}
			}

			keyValue = new KeyValue();
			return false;
		}

		public bool JudgeDialogIfType(DialogJsonObject.DialogDto dialogDto) {
			if (null == dialogDto) { return false; }

			return JudgeDialogIfType(
				dialogDto.ifType,
				dialogDto.ifValue,
				dialogDto.interval,
				dialogDto.incentiveType,
				dialogDto.incentiveValue
			);
		}

		/// <summary>
		/// An entry with no ifType always passes. Other missing values become 0 or None.
		/// </summary>
		public bool JudgeDialogIfType(int? ifType, int? ifValue, int? interval, int? incentiveType, int? incentiveValue) {
			if (null == ifType) { return true; }

			return JudgeDialogIfType(
				null == ifType ? DialogIfType.Default : (DialogIfType)ifType.Value,
				null == ifValue ? 0 : ifValue.Value,
				null == interval ? 0 : interval.Value,
				null == incentiveType ? DialogIncentiveType.None : (DialogIncentiveType)incentiveType.Value,
				null == incentiveValue ? 0 : incentiveValue.Value
			);
		}

		/// <summary>
		/// Only VersionUp has a rule. With VersionCode 10, an ifValue of 12 passes and an ifValue
		/// of 10 fails. Every other type passes.
		/// </summary>
		public virtual bool JudgeDialogIfType(
			DialogIfType ifType,
			int ifValue,
			int interval,
			DialogIncentiveType incentiveType,
			int incentiveValue
		) {
			switch (ifType) {
				case DialogIfType.VersionUp:		return Utility.VersionCode < ifValue;
			}

			return true;
		}
	}
}
