/*
 * Enums naming spreadsheet update modes and the kinds of localized term.
 */
using UnityEngine;
using System;

namespace I2.Loc
{
	public enum eSpreadsheetUpdateMode
	{
		None,
		Replace,
		Merge,
		AddNewTerms
	}

	public enum eTermType { Text, Font, Texture, AudioClip, GameObject, Sprite, UIAtlas, UIFont, Object };
}
