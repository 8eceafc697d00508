using System;

/// <summary>
/// One promo app of the ads list, with where its pictures come from and whether they are in.
/// </summary>
[Serializable]
public class AdData : AppData {

	public string iconUrl;
	public string imageUrl;

	public bool isIconLoaded;
	public bool isImageLoaded;

	/// <summary>
	/// Store address for this platform; null on a platform without one.
	/// </summary>
	public string url {
		get {
			return getUrl();
		}
	}

	public AdData(JSON value) : base(
		value.ToString("name"),
		value.ToString("codename"),
		value.ToString("language"),
		value.ToBoolean("featured"),
		value.ToString("created_at"),
		value.ToString("updated_at"),
		value.ToString("category"),
		value.ToJSON("image"),
		value.ToJSON("icon"),
		value.ToJSON("video"),
		value.ToJSON("ids"),
		value.ToJSON("urls")) {
		iconUrl = icon.ToString("url");
		imageUrl = image.ToString("url");
	}
}
