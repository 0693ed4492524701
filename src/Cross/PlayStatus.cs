/*
 * An abstract base for a timed play session that is stored as a history record when it ends. Play
 * resets the elapsed time and hooks Timer into the update delegate, which Unity's per-frame Update
 * runs, so time grows by each frame's delta. Pause and Resume detach and reattach the timer.
 * Finish ends the session once and sends the elapsed whole seconds as int01, together with the
 * caller's values, to Service.InsertCommonHistory.
 */
using UnityEngine;

namespace Cross
{
	public abstract class PlayStatus : MonoBehaviour
	{
		protected float time;
		protected System.Action update;
		protected bool interruption;
		protected bool play;

		public virtual void Play()
		{
			time = 0;
			interruption = false;
			// Removing before adding keeps Timer from running twice per frame when Play is called
			// again.
			update -= Timer;
			update += Timer;
			play = true;
		}

		void Update()
		{
			if( update != null )
			{
				update();
			}
		}

		protected void Timer()
		{
			time += UnityEngine.Time.deltaTime;
		}

		public void Pause()
		{
			update -= Timer;
		}

		/// <summary>
		/// Uses the same remove-then-add as Play but keeps time and flags, so paused time is not
		/// counted.
		/// </summary>
		public void Resume()
		{
			update -= Timer;
			update += Timer;
		}

		/// <summary>
		/// DBに保存する終了処理
		/// </summary>
		public virtual void Finish( string string02, string string03, int? int02, int? int03, int? int04, int? int05, int? int06, int? int07, int? int08, int? int09, int? int10, int? int11, int? int12, int? int13, int? int14, int? int15, int? int16, int? int17, int? int18, int? int19, int? int20, int? int21, int? int22, int? int23, int? int24, int? int25, int? int26, int? int27, int? int28, int? int29, int? int30, System.Action<JsonOperation> success, System.Action<JsonOperation> failure, System.Action<JsonOperation> @finally )
		{
			// This overload records the session under the Play history type.
			Finish(
				CommonHistoryType.Play
				, string02, string03
				, int02, int03, int04, int05, int06, int07, int08, int09, int10
				, int11, int12, int13, int14, int15, int16, int17, int18, int19, int20
				, int21, int22, int23, int24, int25, int26, int27, int28, int29, int30
				, success, failure, @finally
			);
		}

		/// <summary>
		/// DBに保存する終了処理
		/// </summary>
		public virtual void Finish( CommonHistoryType commonHistoryType, string string02, string string03, int? int02, int? int03, int? int04, int? int05, int? int06, int? int07, int? int08, int? int09, int? int10, int? int11, int? int12, int? int13, int? int14, int? int15, int? int16, int? int17, int? int18, int? int19, int? int20, int? int21, int? int22, int? int23, int? int24, int? int25, int? int26, int? int27, int? int28, int? int29, int? int30, System.Action<JsonOperation> success, System.Action<JsonOperation> failure, System.Action<JsonOperation> @finally )
		{
			// The play flag makes Finish one-shot: a second call, or one made before Play, returns
			// without saving.
			if( !play )
			{
				return;
			}
			play = false;
			update = null;

			// The cast truncates, so 12.9 seconds is stored as 12.
			var int01 = ( int? )time;

			Service.InsertCommonHistory(
				( int? )commonHistoryType
				, Utility.GenerateId
				, string02, string03
				, int01
				, int02, int03, int04, int05, int06, int07, int08, int09, int10
				, int11, int12, int13, int14, int15, int16, int17, int18, int19, int20
				, int21, int22, int23, int24, int25, int26, int27, int28, int29, int30
				, success, failure, @finally
			);
		}
	}
}
