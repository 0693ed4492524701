/*
 * ScriptableObject holding a boss's opening and ending animations, approach settings and falter
 * settings.
 */
using UnityEngine;


public class BossParameter : ScriptableObject
{
    [SerializeField]
    private BossParameter defaultParameter;

    public AnimationCurveMove opning;

    public AnimationCurveMove ending;

    public BossApproachParameter approach;

    public BossFalterParameter falter;


    /// <summary>
    /// When the asset is edited, a set defaultParameter overwrites the opening and ending
    /// animations with its own.
    /// </summary>
    protected void OnValidate()
    {
        if (defaultParameter != null)
        {
            opning = defaultParameter.opning;
            ending = defaultParameter.ending;
        }
    }
}
