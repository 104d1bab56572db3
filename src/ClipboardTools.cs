/*
 * Puts text on the system clipboard through GUIUtility's copy buffer.
 */
using UnityEngine;

public static class ClipboardTools
{
	public static void CopyToClipboard(string text)
	{
		GUIUtility.systemCopyBuffer = text;
	}
}
