/*
 * A singleton that shows Unity Ads with a probability set by the server. Initialize loads main
 * data, uses int02 as a percentage rate, and initializes Advertisement. Show either reports
 * Finished at once or queues onShow. Update runs the queue when an ad is ready, or reports Failed
 * after timeLimit seconds.
 */
using UnityEngine;
using System;
using UnityEngine.Advertisements;

namespace Cross
{
	public class UnityAdsManager : MonoBehaviour
	{
		protected static System.Action onShow = null;
		protected static float time = 0;
		protected static int rate = 0;

		public static bool IsReady
		{
			get
			{
				return Advertisement.isReady();
			}
		}

		protected static Action<ShowResult> showResult = null;

		protected static UnityAdsManager Instance{ get; private set; }
		[SerializeField] protected string appId = string.Empty;
		[SerializeField] protected bool testMode = false;
		[SerializeField] protected float timeLimit = 3f;
		public static float TimeLimit{ get{ return Instance == null ? 0 : Instance.timeLimit; } }

		protected void Start()
		{
			// Later copies are deactivated and renamed, not destroyed.
			if(Instance == null)
			{
				Instance = this;
				DontDestroyOnLoad(gameObject);
				onShow = null;
				Initialize();
			}
			else
			{
				gameObject.SetActive(false);
				gameObject.name = "___DestroyGameObject";
				transform.parent = null;
				transform.localPosition = Vector3.zero;
				transform.localScale = Vector3.one;
				transform.localRotation = Quaternion.identity;
			}
		}

		protected void Update()
		{
			// Only the first instance polls, and only while a show is queued.
			if(this == null || Instance != this || onShow == null)return;

			if(IsReady == true)
			{
				onShow();
				onShow = null;
			}
			else if(timeLimit > 0)
			{
				// time is static and is reset by Show, so the limit counts from the latest
				// request.
				time += Time.deltaTime;
				Debug.Log("time : " + time);
				if(time >= timeLimit)
				{
					time = 0;
					ShowCancel();
					if(showResult != null)
					{
						showResult(ShowResult.Failed);
						showResult = null;
					}
				}
			}
		}

		protected void Initialize()
		{
			Service.LoadMain(main =>
				{
					// Ads are enabled only when int01 is nonzero and int02 is positive; otherwise
					// rate 0 makes every Show skip the ad.
					if(main != null && main.data != null && main.data[0] != null && main.data[0].int01 != null && main.data[0].int01 != 0 && main.data[0].int02 != null && main.data[0].int02 > 0)
					{
						rate = (int)main.data[0].int02;
						Advertisement.Initialize(appId,testMode);
					}
					else
					{
						rate = 0;
					}
				}
			);
		}

		public static void Show(Action<ShowResult> showResult)
		{
			// The int upper bound is exclusive, giving 1 to 100. With rate 30, a roll of 45 skips
			// the ad and a roll of 20 proceeds.
			var value = UnityEngine.Random.Range(1,101);

			if(Instance == null || value <= 0 || rate < value)
			{
				if(showResult != null)showResult(ShowResult.Finished);
				return;
			}

			// A queued or visible ad makes this call return without invoking showResult.
			if(onShow != null || Advertisement.isShowing == true)return;

			if(Advertisement.isInitialized == false)
			{
				if(Instance == null)return;
				Instance.Initialize();
			}

			time = 0;
			// This replaces any earlier callback, and ResultCallback clears it after one use.
			UnityAdsManager.showResult = showResult;
			onShow = () =>
			{
				ShowOptions show = new ShowOptions();
				show.pause = true;
				show.resultCallback = ResultCallback;
				Advertisement.Show(null,show);
			};

			if(IsReady == true)
			{
				onShow();
				onShow = null;
			}
		}

		public static void ShowCancel()
		{
			if(Instance == null)return;
			onShow = null;
		}

		protected static void ResultCallback(ShowResult showResult)
		{
			Debug.Log("ResultCallback : " + showResult);
			if(UnityAdsManager.showResult != null)
			{
				UnityAdsManager.showResult(showResult);
				UnityAdsManager.showResult = null;
			}
		}
	}
}
