/*
 * Serializable colour settings that GeneralProperties copies into Common's static fields.
 */
using UnityEngine;

[System.Serializable]
public class CommonColours  {

	public Color generalColor;

	public Color adsPopupColor;

	public Color adsIconBackgroundColor;

}
