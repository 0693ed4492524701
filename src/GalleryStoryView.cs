/*
 * Extends the story player with a full-screen black fade used at the start and end of a gallery
 * story. Initialize resets the base playback state, then chains these steps: fade to black, show
 * the story quads and turn to the first page, fade back in, and switch to auto play. Finish chains
 * a fade to black, hides the quads, fades back in, clears the mode and calls the finish callback.
 * FadeOut and FadeIn share one timer, so a fade-in starts from wherever the fade-out left off. A
 * mouse release outside the fades ends the story early.
 */
using System;
using System.Collections.Generic;
using Cross;
using UnityEngine;

/// <summary>
/// ギャラリー用StoryView
/// </summary>
public class GalleryStoryView : StoryView
{
    /// <summary>
    /// フェード用のDのビュー
    /// </summary>
    [SerializeField]
    private Renderer fadeRenderer;

    /// <summary>
    /// トランジションにかかる時間
    /// </summary>
    [SerializeField]
    private float fadeTransitionTime;

    /// <summary>
    /// 経過時間
    /// </summary>
    private float _fadeTransitionTime;

    /// <summary>
    /// フェードアウト時の挿入コールバック
    /// </summary>
    private Action _fadeInterval;

    /// <summary>
    /// フェードアウト時のコールバック
    /// </summary>
    private Action _fadeOutFinish;

    /// <summary>
    /// フェードイン時のコールバック
    /// </summary>
    private Action _fadeInFinish;

    /// <summary>
    /// フェードの強さ
    /// </summary>
    public virtual float FadeAlpha
    {
        get
        {
            return fadeRenderer.material.color.a;
        }
        set
        {
            // The material color is a struct returned by value, so the alpha is changed by
            // assigning a whole new color with the same RGB.
            fadeRenderer.material.color = new Color(fadeRenderer.material.color.r, fadeRenderer.material.color.g, fadeRenderer.material.color.b, value);
        }
    }

    public void Initialize(List<StoryDto> storyData, Action fadeInterval, Action finish)
    {
        base.Initialize();

        SoundManager.PlayBgm(Bgm.top_main, true);
        SoundManager.PlaySe(Se.StorySlide);

        this.StoryData = storyData;
        this._finish = finish;
        this._fadeInterval = fadeInterval;
        this._isComplete = false;
        this._toggle = false;
        this._index = 0;
        this._time = 0.0f;
        this._fadeTime = 0.0f;
        this._alpha = 0.0f;
        this._fadeTransitionTime = 0.0f;

        fadeRenderer.material.mainTexture = (Resources.Load("Image/Utility/square", typeof(TextAsset)) as TextAsset).bytes.ToTexture2D();

        // The overlay is made black and then fully transparent, so the first fade-out darkens from
        // clear to black.
        fadeRenderer.material.color = Color.black;
        FadeAlpha = 0.0f;
        fadeRenderer.gameObject.SetActive(true);

        frontQuad.gameObject.SetActive(false);
        backQuad.gameObject.SetActive(false);

        FadeOut(() =>
        {
            frontQuad.gameObject.SetActive(true);
            backQuad.gameObject.SetActive(true);

            NextPage();

            FadeIn(() =>
            {
                Switch(AutoPlay);
            });
        });
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    protected override void Update()
    {
        base.Update();

        // Clicks during either fade are ignored, so Finish cannot restart while its own fades or
        // the opening ones are running.
        if (this.CurrentMode != FadeOut && this.CurrentMode != FadeIn)
        {
            if (Input.GetMouseButtonUp(0))
            {
                // 終了処理
                Finish();
            }
        }
    }

    /// <summary>
    /// フェードアウト開始
    /// </summary>
    private void FadeOut(Action finish)
    {
        _fadeOutFinish = finish;
        Switch(FadeOut);
    }

    /// <summary>
    /// フェードアウト開始
    /// </summary>
    private void FadeOut()
    {
        _fadeTransitionTime += Time.deltaTime;

        // Alpha is elapsed time over duration; with fadeTransitionTime 0.5, it is 0.5 after 0.25
        // s.
        FadeAlpha = _fadeTransitionTime / fadeTransitionTime;

        if (fadeTransitionTime <= _fadeTransitionTime)
        {
            _fadeTransitionTime = fadeTransitionTime;
            FadeAlpha = 1.0f;

            // The one-time interval callback runs before the fade-out's own callback and is then
            // cleared, so later fade-outs, such as the one in Finish, do not repeat it.
            if (_fadeInterval != null)
            {
                _fadeInterval();
                _fadeInterval = null;
            }

            if (_fadeOutFinish != null)
            {
                _fadeOutFinish();
                _fadeOutFinish = null;
            }
        }
    }

    /// <summary>
    /// フェードイン開始
    /// </summary>
    private void FadeIn(Action finish)
    {
        _fadeInFinish = finish;
        Switch(FadeIn);
    }

    /// <summary>
    /// フェードイン開始
    /// </summary>
    private void FadeIn()
    {
        _fadeTransitionTime -= Time.deltaTime;

        // Counting down from the full duration makes the fade-in take as long as the fade-out.
        FadeAlpha = _fadeTransitionTime / fadeTransitionTime;

        if(_fadeTransitionTime <= 0.0f)
        {
            _fadeTransitionTime = 0;
            FadeAlpha = 0.0f;
            // Deactivated so the overlay does not cover the pages while they play.
            fadeRenderer.gameObject.SetActive(false);

            if (_fadeInFinish != null)
            {
                _fadeInFinish();
                _fadeInFinish = null;
            }
        }
    }


    /// <summary>
    /// 画像を次に進める
    /// </summary>
    protected override bool NextPage()
    {
        bool result = base.NextPage();

        // A true result from the base page turn ends the story through Finish. The value is still
        // returned, so Fade does not switch to auto play on top of that.
        if(result)
        {
            this.Finish();
        }

        return result;
    }

    /// <summary>
    /// 次ページへ送る処理
    /// </summary>
    protected override void Fade()
    {
        _fadeTime -= Time.deltaTime;           //総フェード時間を減らす
        if (_fadeTime <= 0.0f)
        {                                       //総フェード時間が0以下になったら
            FrontAlpha = 0.0f;                  //表板のアルファ値を固定する
            //次のページへ送る処理
            if (NextPage() == false)
                Switch(AutoPlay);               //画像切り替えが行われていなければオート再生に切り替える
        }
        else
        {                                       //総フェード時間が0より大きいとき
            // Example: if _fadeTime began at a fadeTime of 1, the front alpha is 0.75 after 0.25
            // s.
            FrontAlpha = _fadeTime / fadeTime;  //アルファ値に線形補間を入れる
        }
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    private void Finish()
    {
        // Resetting the alpha and the timer makes the closing fade-out start from clear and run
        // its full length.
        FadeAlpha = 0.0f;
        _fadeTransitionTime = 0.0f;
        fadeRenderer.gameObject.SetActive(true);

        FadeOut(() =>
        {
            frontQuad.gameObject.SetActive(false);
            backQuad.gameObject.SetActive(false);

            FadeIn(() =>
            {
                // Clearing the mode lets ChapterView.Open accept the next chapter, since it
                // refuses to open while a mode is set.
                Switch(null);

                this.gameObject.SetActive(false);

                if (_finish != null)
                {
                    _finish();
                }
            });
        });
    }
}
