using UnityEngine;

namespace MiveRix
{
	/// <summary>
	/// Utility log class
	/// </summary>
	public static class THDebug
	{
		public static void LogFrameStamp (string text, GameObject obj = null)
		{
			// Prefixes the frame number, as in "120 - text", so entries from the same frame can be
			// grouped. obj sets the log context.
			Debug.Log (Time.frameCount + " - " + text, obj);
		}
	}
}
