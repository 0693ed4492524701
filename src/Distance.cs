/*
 * Moves a marker along a meter image to show stage progress against the length read from the stage
 * master.
 */
using UnityEngine;
using UnityEngine.UI;

public class Distance : StageElementBase
{
    [SerializeField]
    protected Image meter;

    [SerializeField]
    protected Image marker;

    public override StageType StageType{ get{ return StageType.Distance; }}
	protected override System.Action InitializeMode{ get{ return null; }}

    public float Length { get; private set; }
    public float Progress { get; private set; }
    public bool IsFinish { get { return Length <= Progress; } }
    

	public override void Initialize(StageDto stageDto)
    {
        base.Initialize(stageDto);

        // The length comes from Int01 of the stage master.
        Length = stageDto.master.Int01;
    }

    public void UpdateProgress(float progress)
    {
        Progress = progress;

        // Once progress reaches the length, the marker is pinned to the meter's end. This also
        // means a length of 0 never reaches the division below while progress is zero or more.
        if (IsFinish)
        {
            marker.rectTransform.localPosition = new Vector3(meter.rectTransform.sizeDelta.x, marker.rectTransform.localPosition.y, marker.rectTransform.localPosition.z);
        }
        else
        {
            // Scales linearly with progress; for a meter 400 wide, a length of 1000 and progress
            // 250, the marker x is 100.
            marker.rectTransform.localPosition = new Vector3(meter.rectTransform.sizeDelta.x * progress / Length, marker.rectTransform.localPosition.y, marker.rectTransform.localPosition.z);
        }
    }
}
