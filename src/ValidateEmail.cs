using UnityEngine;

public class ValidateEmail {

	/// <summary>
	/// Only checks shape: one @, a non-empty local part, and a dotted domain with non-empty first
	/// and last labels. A null address throws.
	/// </summary>
	public static bool isEmail(string address)
	{
		string[] splits = address.Split('@');
		if(splits.Length != 2 || splits[0].Length == 0)
			return false;

		splits = splits[1].Split('.');

		if(splits.Length < 2)
			return false;

		return splits[0].Length != 0 && splits[splits.Length-1].Length != 0;
	}

}
