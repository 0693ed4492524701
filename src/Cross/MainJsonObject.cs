/*
 * Holds the deserialized shape of a generic data list. Each entry has an id plus ten nullable
 * ints, ten strings and three date-times in numbered slots, and what each slot means is left to
 * the code that reads them.
 */
using UnityEngine;
using System;

namespace Cross
{
	[Serializable]
	public class MainJsonObject : Cross.UtilityJsonObject
	{
		public Data[] data;

		public class Data
		{
			public int? id;
			public int? int01;
			public int? int02;
			public int? int03;
			public int? int04;
			public int? int05;
			public int? int06;
			public int? int07;
			public int? int08;
			public int? int09;
			public int? int10;

			public string string01;
			public string string02;
			public string string03;
			public string string04;
			public string string05;
			public string string06;
			public string string07;
			public string string08;
			public string string09;
			public string string10;

			public DateTime datetime01;
			public DateTime datetime02;
			public DateTime datetime03;
		}
	}
}
