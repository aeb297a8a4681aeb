/*
 * Names the tutorial's localized strings; each key's integer value is what getLocalizedString
 * receives.
 */
using UnityEngine;

public class FirstInstruction_LocalizedAssets : LocalizedAssets {
	public enum StringKeys{
		RAISERIGHTHAND,
		RAISELEFTHAND,
		RAISEHAND,
		SELECTITEM,
		NICE,
		ALRIGHT,
		REACH,
		GREAT,
		LEANRIGHT,
		LEANLEFT,
		AWESOME,
		COMPLETED,
		GOODJOB,
		GRAB
	}
}
