/*
 * Stage-level wrapper for the player. It passes the camera, area and game callbacks to MyPlayer
 * and adds the player to its lifecycle. It forwards Reborn, Clear and RefreshMove to the player,
 * and turns on the filter object at clear and game over.
 */
#region

using System;
using UnityEngine;
using UnityEngine.UI;

#endregion

// プレイヤーの設定を記載する.
public class PlayerManager : StageElementBase
{
    [SerializeField]
// ReSharper disable once FieldCanBeMadeReadOnly.Local
    private MyPlayer player;

    [SerializeField]
// ReSharper disable once FieldCanBeMadeReadOnly.Local
    private Camera camera;

    [SerializeField]
// ReSharper disable once FieldCanBeMadeReadOnly.Local
    private Area area;

    [SerializeField]
// ReSharper disable once FieldCanBeMadeReadOnly.Local
    private GameObject filter;

    [SerializeField]
// ReSharper disable once FieldCanBeMadeReadOnly.Local
    private Image[] image;

    [SerializeField]
    // ReSharper disable once FieldCanBeMadeReadOnly.Local
    private Slider speedSlider;

    [SerializeField]
    private Text speedText;


    protected float initializeSpeed;
    private readonly string ChangeMoveKey = typeof (PlayerManager).Name + ".ChangeMoveKey";
    private readonly string SpeedKey = typeof (PlayerManager).Name + ".SpeedKey";

    public MyPlayer MyPlayer { get { return player; } }
    public bool IsAlive { get { return player.IsAlive; } }

    /// <summary>
    ///     起動時の初期化をする.
    /// </summary>
    public void Initialize(StageDto stageDto, Action clear, Action dead, Action getFriendly)
    {
        base.Initialize(stageDto);

        // The player is set up with this manager's camera and area before it is added to the
        // lifecycle.
        player.Initialize(camera, area, clear, dead, getFriendly);

        // ReSharper disable once RedundantThisQualifier
        this.AddLifecycle(player);
    }

    public void Reborn()
    {
        MyPlayer.Reborn();
    }

    public override void Clear()
    {
        base.Clear();
        player.Clear();
        // The filter object is turned on for clear here and for game over below.
        filter.SetActive(true);

        PlayerPrefs.GetInt(SpeedKey, 0);
    }

    public override void GameOver()
    {
        base.GameOver();
        filter.SetActive(true);
    }

    /// <summary>
    /// Truncates toward zero at the given number of decimal places: (1.239, 2) gives 1.23 and
    /// (−1.239, 2) gives −1.23.
    /// </summary>
    public static double ToRoundDown(double dValue, int iDigits)
    {
        var dCoef = Math.Pow(10, iDigits);
        return dValue > 0 ? Math.Floor(dValue * dCoef) / dCoef : Math.Ceiling(dValue * dCoef) / dCoef;
    }

    public void RefreshMove()
    {
        // Rebuilds the player's movement strategy from the saved operation.
        player.ChangeMove(PlayerData.Operation);
    }
}
