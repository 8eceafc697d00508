using System;
using System.Collections;
using System.IO;
using UnityEngine;

public static class UtilFiles {

	/// <summary>
	/// Gives the PNG at path as a texture, or null when there is no such file.
	/// </summary>
	public static IEnumerator tryTakeImageFromFolder(string path, Action<Texture2D> result) {
		Texture2D texture = null;
		if (File.Exists(path)) {
			texture = new Texture2D(2, 2);
			texture.LoadImage(File.ReadAllBytes(path));
		}
		result(texture);
		yield break;
	}

	/// <summary>
	/// Writes the bytes at path, creating its folder first.
	/// </summary>
	public static void SaveBytesToFile(byte[] bytes, string path) {
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, bytes);
	}
}
