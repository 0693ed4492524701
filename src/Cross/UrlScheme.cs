using UnityEngine;

namespace Cross
{
	/// <summary>
	/// Opens another application through its URL scheme and reports back by SendMessage.
	/// </summary>
	public class UrlScheme : Singleton<UrlScheme>
	{
		/// <summary>
		/// Sent back when the URL was opened.
		/// </summary>
		private const string Success = "-1";

		/// <summary>
		/// Sent back when it could not be opened.
		/// </summary>
		private const string Failure = "0";

		/// <summary>
		/// Opens url followed by the escaped text, then calls method on gameObject with Success
		/// or Failure (no call when either is missing).
		/// </summary>
		public static void Open(string url, string text, GameObject gameObject, string method)
		{
			string result = Failure;
			if (!string.IsNullOrEmpty(url))
			{
				Application.OpenURL(url + System.Uri.EscapeDataString(text ?? string.Empty));
				result = Success;
			}

			if (gameObject != null && !string.IsNullOrEmpty(method))
			{
				gameObject.SendMessage(method, result);
			}
		}
	}
}
