/*
 * Scales the player sprite to the slider's percentage, shows the percentage and resulting pixel
 * size, and saves both the scale and the slider value in PlayerPrefs. Start restores the saved
 * values, then Adjust applies them.
 */
#region

using UnityEngine;
using UnityEngine.UI;

#endregion

public class PlayerImageScaleAdjuster : MonoBehaviour
{
    [SerializeField]
// ReSharper disable once FieldCanBeMadeReadOnly.Local
    private SpriteRenderer sprite;

    [SerializeField]
// ReSharper disable once FieldCanBeMadeReadOnly.Local
    private Text rate;

    [SerializeField]
// ReSharper disable once FieldCanBeMadeReadOnly.Local
    private Text sizeX;

    [SerializeField]
// ReSharper disable once FieldCanBeMadeReadOnly.Local
    private Text sizeY;

    [SerializeField]
// ReSharper disable once FieldCanBeMadeReadOnly.Local
    private Slider slider;

    /// <summary>
    /// PlayerPrefs keys; changing them leaves previously saved values unread.
    /// </summary>
    private const string ScaleX = "PlayerImageScaleAdjuster.sprite.transform.localScale.x";
    private const string ScaleY = "PlayerImageScaleAdjuster.sprite.transform.localScale.y";
    private const string ScaleZ = "PlayerImageScaleAdjuster.sprite.transform.localScale.z";
    private const string Value = "PlayerImageScaleAdjuster.slider.value";

    private void Start()
    {
        if (sprite == null)
            return;

        // A scale of 1 and a slider value of 100 are used when nothing has been saved yet.
        sprite.transform.localScale = new Vector3(PlayerPrefs.GetFloat(ScaleX, 1f), PlayerPrefs.GetFloat(ScaleY, 1f), PlayerPrefs.GetFloat(ScaleZ, 1f));
        slider.value = PlayerPrefs.GetFloat(Value, 100f);
        // Adjust replaces the restored scale with one worked out from the slider.
        Adjust();
    }

    public void Adjust()
    {
        if (sprite == null || rate == null || slider == null)
            return;

        // A slider value of 150 gives a scale of 1.5 on every axis; a 64×48 texture then shows as
        // X 96 and Y 72.
        var per = slider.value * 0.01f;
        sprite.transform.localScale = Vector3.one * per;

        rate.text = (int) (per * 100) + "%";
        sizeX.text = "X : " + (int) (sprite.sprite.texture.width * per);
        sizeY.text = "Y : " + (int) (sprite.sprite.texture.height * per);

        PlayerPrefs.SetFloat(ScaleX, sprite.transform.localScale.x);
        PlayerPrefs.SetFloat(ScaleY, sprite.transform.localScale.y);
        PlayerPrefs.SetFloat(ScaleZ, sprite.transform.localScale.z);

        PlayerPrefs.SetFloat(Value, slider.value);
        // Saving on every adjustment means each slider change is written to storage.
        PlayerPrefs.Save();
    }
}
