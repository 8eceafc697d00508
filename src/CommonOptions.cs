/*
 * Serializable feature switches, all true by default; platform none turns off ads and rateUs.
 */
using UnityEngine;

[System.Serializable]
public class CommonOptions
{

	public bool forParents = true;

	public bool ads = true;

	public bool rateUs = true;

	public bool enterEmail = true;
}
