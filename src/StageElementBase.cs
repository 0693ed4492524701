/*
 * Base for stage elements. It gives each one a StageType, an Initialize that takes stage data, and
 * Pause and Resume that turn the listed animators off and back on, skipping null entries.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

public abstract class StageElementBase : LifecycleBase
{
    [SerializeField] protected List<Animator> animator;

    public virtual StageType StageType { get { return StageType.None; } }
    /// <summary>
    /// The stage data is not used here; subclasses read it.
    /// </summary>
    public virtual void Initialize(StageDto stageDto)
    {
        base.Initialize();
    }

    public override void Pause()
    {
        base.Pause();

        // Disabling an animator stops its animation until Resume enables it again.
        if (animator != null && animator.Count > 0)
        {
            for (int i = 0, i_max = animator.Count; i < i_max; i++)
            {
                if (animator[i] == null)
                    continue;

                animator[i].enabled = false;
            }
        }
    }

    public override void Resume()
    {
        base.Resume();

        if (animator != null && animator.Count > 0)
        {
            for (int i = 0, i_max = animator.Count; i < i_max; i++)
            {
                if (animator[i] == null)
                    continue;

                animator[i].enabled = true;
            }
        }
    }
}
