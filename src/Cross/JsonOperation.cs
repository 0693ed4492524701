using System;
using System.Collections;
using UnityEngine;
using LitJson;

namespace Cross
{
	/// <summary>
	/// One POST to the server: Start sends it; when the answer is in, success (or failure, when
	/// the request failed) and then finally are called with this operation.
	/// </summary>
	public class JsonOperation
	{
		private readonly string url;
		private readonly WWWForm form;
		private readonly Action<JsonOperation> success;
		private readonly Action<JsonOperation> failure;
		private readonly Action<JsonOperation> @finally;

		/// <summary>
		/// The answer's body; empty until it is in.
		/// </summary>
		private string text = string.Empty;

		public JsonOperation(string url, WWWForm form, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			this.url = url;
			this.form = form;
			this.success = success;
			this.failure = failure;
			this.@finally = @finally;
		}

		/// <summary>
		/// Sends the request.
		/// </summary>
		public void Start()
		{
			JsonManager.Instance.StartCoroutine(Send());
		}

		/// <summary>
		/// The answer's body as T; null when it is empty or does not parse as T.
		/// </summary>
		public T GetJson<T>()
		{
			if (string.IsNullOrEmpty(text))
			{
				return default(T);
			}

			try
			{
				return JsonMapper.ToObject<T>(text);
			}
			catch (Exception e)
			{
				Debug.Log("JsonOperation.GetJson failed : " + url + " : " + e.Message);
				return default(T);
			}
		}

		private IEnumerator Send()
		{
			WWW www = new WWW(url, form);
			yield return www;

			text = www.text;

			if (string.IsNullOrEmpty(www.error))
			{
				if (success != null)
				{
					success(this);
				}
			}
			else
			{
				Debug.Log("JsonOperation failed : " + url + " : " + www.error);
				if (failure != null)
				{
					failure(this);
				}
			}

			if (@finally != null)
			{
				@finally(this);
			}
		}
	}
}
