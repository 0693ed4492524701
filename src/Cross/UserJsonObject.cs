/*
 * Holds a deserialized user record: numeric, generated and public ids, country code, name, ten
 * numbered int slots, insert and update date-times and dates, app version and model.
 */
using System;

namespace Cross
{
	#region Json
	[Serializable]
	public class UserJsonObject : UtilityJsonObject
	{
		public int id;
		public string generateId;
		public string publicId;
		public string countryCode;
		public string userName;
		public int int01;
		public int int02;
		public int int03;
		public int int04;
		public int int05;
		public int int06;
		public int int07;
		public int int08;
		public int int09;
		public int int10;
		public DateTime insertDatetime;
		public DateTime insertDate;
		public DateTime updateDatetime;
		public DateTime updateDate;
		public int appVer;
		public string model;
	}
	#endregion
}
