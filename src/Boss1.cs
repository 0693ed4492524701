/*
 * Overrides BossBase's parameter path property to return one fixed path string for this boss.
 */
using UnityEngine;

public class Boss1 : BossBase {

	public override string BossParameterPath {
		get {
			// Every read returns this same constant; no state or arguments change it.
			return "Prefabs/Boss/BossParameter1";
		}
	}


}
