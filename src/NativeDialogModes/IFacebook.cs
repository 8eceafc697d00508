/*
 * Declares a plain struct of Facebook link and share settings, plus an enum naming two native
 * dialog modes. Neither holds any logic.
 */
using UnityEngine;

public struct FacebookInfo
{
	public bool enabled;
	public bool like;
	public string linkLike;
	public string linkShare;
	public string linkName;
	public string linkCaption;
	public string linkDescription;
	public string picture;
	public string mediaSource;
	public string actionName;
	public string actionLink;
	public string reference;
}

namespace NativeDialogModes
{
	public enum eModes
	{
		WEBVIEW_DIALOG_MODE,
		FAST_APP_SWITCH_SHARE_DIALOG
	}
};
