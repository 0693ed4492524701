/*
 * A click runs the ShowStart hook and then requests an ad, with ShowResult receiving the outcome.
 */
using UnityEngine;
using UnityEngine.Advertisements;

namespace Cross
{
	public class UnityAdsButton : MonoBehaviour
	{
		protected virtual void ShowStart()
		{
		}

		protected virtual void ShowResult(ShowResult showResult)
		{
		}

		public virtual void OnClick()
		{
			ShowStart();
			UnityAdsManager.Show(ShowResult);
		}
	}
}
