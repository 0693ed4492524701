/*
 * Serializable data classes derived from CommonJsonObject, each describing one payload shape. The
 * shapes are a login id pair, a user record with five generic int slots, five generic string slots
 * and timestamps, a list of such records, and lists of invite, invite-reward and present-request
 * rows.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Cross
{
	public class FacebookRecceiver
	{
		[Serializable]
		public class FacebookLogin : CommonJsonObject
		{
			public string generateId;
			public string userFacebookId;
		}

		[Serializable]
		public class FacebookUser : CommonJsonObject
		{
			/// <summary>
			/// Nullable ints, so a missing value can be told apart from zero.
			/// </summary>
			public int? id;
			public string userFacebookId;
			public string generateId;
			public int? int01;
			public int? int02;
			public int? int03;
			public int? int04;
			public int? int05;
			public string string01;
			public string string02;
			public string string03;
			public string string04;
			public string string05;
			/// <summary>
			/// Non-nullable DateTime fields, which hold DateTime.MinValue until assigned.
			/// </summary>
			public DateTime insertDatetime;
			public DateTime insertDate;
			public DateTime loginDatetime;
			public DateTime loginDate;
		}

		[Serializable]
		public class FacebookUserList : CommonJsonObject
		{
			public List<Data> list;
			
			/// <summary>
			/// Repeats FacebookUser's fields but does not derive from CommonJsonObject or carry the
			/// Serializable attribute.
			/// </summary>
			public class Data
			{
				public int? id;
				public string userFacebookId;
				public string generateId;
				public int? int01;
				public int? int02;
				public int? int03;
				public int? int04;
				public int? int05;
				public string string01;
				public string string02;
				public string string03;
				public string string04;
				public string string05;
				public DateTime insertDatetime;
				public DateTime insertDate;
				public DateTime loginDatetime;
				public DateTime loginDate;
			}
		}

		[Serializable]
		public class FacebookInviteList : CommonJsonObject
		{
			public List<Data> list;

			public class Data
			{
				public string facebookId;
			}
		}

		[Serializable]
		public class FacebookInviteRewardList : CommonJsonObject
		{
			public List<Data> list;
			
			public class Data
			{
				/// <summary>
				/// rowId and type are plain ints, so they read 0 until assigned.
				/// </summary>
				public int rowId;
				public int type;
				public string facebookId;
			}
		}

		[Serializable]
		public class FacebookPresentRequest : CommonJsonObject
		{
			public List<Data> list;

			public class Data
			{
				public int rowId;
				public int type;
				public string facebookId;
			}
		}
	}
}
