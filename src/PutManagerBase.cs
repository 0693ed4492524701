/*
 * Spawns scrolling stage elements from a template as the stage progresses. Initialize turns the
 * stage data into status entries sorted by X, in descending order. Each frame Scroll spawns the
 * entries whose X the progress has passed, counting from the right edge, and finishes elements
 * that have left the area's horizontal bounds. Positions are compared in hundredths of a unit, the
 * same scale as the stage data's X.
 */
#region

using System.Collections.Generic;
using Cross;
using UnityEngine;

#endregion

public abstract class PutManagerBase : StageElementManagerBase
{
    [SerializeField]
// ReSharper disable once FieldCanBeMadeReadOnly.Local
    private PutElementBase @base;

    [SerializeField]
    // ReSharper disable once FieldCanBeMadeReadOnly.Local
    private Area area;

    protected override System.Action InitializeMode { get { return Scroll; } }
    public Area Area { get { return area; } }

    protected float right;
    protected float left;

    public override void Initialize(params StageDto[] stageDto)
    {
        base.Initialize(stageDto);

        // The area bounds are multiplied by 100 so they can be compared with stage X values, which
        // PutElementBase divides by 100.
        right = area.LocalRight * 100;
        left = area.LocalLeft * 100;
        statusList = ToStageElementStatus(@base, stageDto);
    }

    protected virtual List<StageElementStatus> ToStageElementStatus(PutElementBase putElementBase, params StageDto[] stageDto)
    {
        var statusList = new List<StageElementStatus>();

        for (int i = 0, i_max = stageDto.Length; i < i_max; i++)
        {
            if (stageDto[i] == null)
                continue;

            // The template is initialized with each stage entry only to read its X and Y.
            putElementBase.Initialize(stageDto[i]);
            statusList.Add(new StageElementStatus(stageDto[i], putElementBase.X, putElementBase.Y));
        }

        // Bubble sort in descending X, so the smallest X ends up last; for X values 300, 100 and
        // 200 the order becomes 300, 200, 100, and Spawn works from the end.
        for (int i = 0, i_max = statusList.Count; i < i_max; i++)
        {
            for (int j = 1; j < i_max; j++)
            {
                if (statusList[j].X <= statusList[j - 1].X)
                    continue;

                var status = statusList[j];
                statusList[j] = statusList[j - 1];
                statusList[j - 1] = status;
            }
        }

        return statusList;
    }

    protected virtual void Scroll()
    {
        // Progress is offset by the right bound, so an entry becomes due when the right edge of
        // the area reaches its X.
        var progress = GameScene.Progress + right;
        if (statusList != null && statusList.Count > 0)
            Spawn(progress, right, @base, null, ref statusList, statusList.Count, ref elementList);

        // Walks backwards so RemoveAt does not skip entries; destroyed elements are dropped and
        // any element outside the bounds is finished.
        for (int i = elementList.Count - 1; i >= 0; i--)
        {
            if (elementList[i] == null)
            {
                elementList.RemoveAt(i);
                continue;
            }

            var pos = elementList[i].transform.localPosition.x * 100;

            if (pos < left || pos > right)
            {
                elementList[i].Finish();
                elementList.RemoveAt(i);
            }
        }
    }


    /// <summary>
    ///     敵を生み出す.
    /// </summary>
    protected virtual void Spawn(float progress, float line, PutElementBase element, StageElementStatus last, ref List<StageElementStatus> statusList, int i, ref List<PutElementBase> elementList)
    {
        // Works from the end of the list, where the smallest X is.
        i--;
        if (i < 0)
            return;

        // 敵リストの中が音楽再生中にNullを取り込む場合も見られる為、ここで対応。
        // MEMO: 本来はゲーム死亡時に全滅させるべきなので i を０に落としたいが
        //       環境依存らしく０にしても敵が派生して来てしまう為、Null返し処理のみで対応した。
        var status = statusList[i];
        if (status == null)
        {
            // A null entry is skipped over and left in the list.
            Spawn(progress, line, element, last, ref statusList, i, ref elementList);
            return;
        }

        // Only the last non-null entry is checked; if it is not due yet, nothing else is spawned
        // this frame.
        if (status.X <= progress)
        {
            var e = CreateElement(element, status.StageDto);

            e.transform.SetLocalPositionX(e.transform.localPosition.x - (progress - line) / 100);
            e.gameObject.SetActive(true);
            elementList.Add(e);
            statusList.RemoveAt(i);
            OnSpawn(e);

            // After the first spawn, recursion continues only while the next entry has the same X
            // as that first spawn, so entries that share an X appear together and later X values
            // wait for the next frames.
            if (last == null || last.X == status.X)
                Spawn(progress, line, element, status, ref statusList, i, ref elementList);
        }
    }

    protected virtual void OnSpawn(PutElementBase e)
    {
    }

    /// <summary>
    /// Clones the template, initializes it with the entry's data and adds it to this manager's
    /// lifecycle.
    /// </summary>
    protected virtual PutElementBase CreateElement(PutElementBase template, StageDto stageDto)
    {
        var put = template.gameObject.Clone<PutElementBase>();
        put.Initialize(stageDto);

        this.AddLifecycle(put);
        return put;
    }
}
