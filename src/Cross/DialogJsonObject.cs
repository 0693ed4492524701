/*
 * Holds the deserialized shape of a dialog list. Each entry carries an active flag, a start and
 * end time, condition, interval, country, count and incentive numbers, and Japanese and English
 * title and message text. It also holds three buttons (left, center, right), each with an active
 * flag, a label pair, a type and an int and string payload. The nullable ints can hold null where
 * a value is absent.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Cross
{
	#region Json
	[Serializable]
	public class DialogJsonObject : UtilityJsonObject
	{
		public DialogDto[] list;

		public class DialogDto
		{
			public int? id;
			public int? active;
			public DateTime startDatetime;
			public DateTime endDatetime;
			public int? ifType;
			public int? ifValue;
			public int? interval;
			public int? countryType;
			public int? countType;
			public int? incentiveType;
			public int? incentiveValue;
			public string title;
			public string titleEn;
			public string message;
			public string messageEn;
			public int? leftActive;
			public string leftText;
			public string leftTextEn;
			public int? leftType;
			public int? leftInt;
			public string leftString;
			public int? centerActive;
			public string centerText;
			public string centerTextEn;
			public int? centerType;
			public int? centerInt;
			public string centerString;
			public int? rightActive;
			public string rightText;
			public string rightTextEn;
			public int? rightType;
			public int? rightInt;
			public string rightString;
		}
	}
	#endregion
}
