/*
 * Plays a cutscene through MobileMovieTexture and reports its end to a caller, plus a separate
 * test component for full-screen movies. MobileMovie.show activates the object and stores a
 * callback; either a skip-button click or the texture's onFinished event runs that callback and
 * clears it, so only the first of the two has effect. Disabling the object hides the skip button
 * and stops playback. MovieShow plays "movie.mov" with Handheld.PlayFullScreenMovie on Awake and
 * draws one IMGUI button per FullScreenMovieControlMode.
 */
using System;
using System.Collections;
using UnityEngine;
using MMT;

/// <summary>
/// 播放cg动画
/// </summary>
[RequireComponent(typeof(MobileMovieTexture))]
public class MobileMovie : MonoBehaviour
{

    private MobileMovieTexture m_movieTexture;
    /// <summary>
    /// Pending completion action; it is null when nothing is waiting, so a second skip or finish
    /// event does nothing.
    /// </summary>
    private Action _callBack;
    public UIButton skipBtn;
    void Awake()
    {
        m_movieTexture = GetComponent<MobileMovieTexture>();
        
        // Subscribes once in Awake; the handler only acts while a callback is pending.
        m_movieTexture.onFinished += OnFinished;
        skipBtn.gameObject.SetActive(true);
        skipBtn.isEnabled = true;
        UIEventListener.Get(skipBtn.gameObject).onClick = onClick;
    }

    public void OnDisable()
    {
        skipBtn.gameObject.SetActive(false);
        m_movieTexture.Stop();
    }

    void onClick(GameObject go)
    {
        SoundUtils.PlaySFX(SoundUtils.effect.click);
        if (_callBack != null)
        {
            _callBack();
            _callBack = null;
        }
    }

    void OnFinished(MobileMovieTexture sender)
    {
        if (_callBack != null)
        {
            _callBack();
            _callBack = null;
        }
    }

    bool isFirst = false;
    //CG动画
    public void show(Action callback)
    {

        gameObject.SetActive(true);
        _callBack = callback;
        if (PlayerPrefsUtility.HasKey("UserInfo.txt?tag=first"))
        {
            isFirst = PlayerPrefsUtility.GetBool("UserInfo.txt?tag=first",false);
        }
        isFirst = true;
       
        // Re-enables the skip button three seconds after each show call.
        Invoke("showTestBtn", 3f);
        skipBtn.gameObject.SetActive(isFirst);
        // Stores true under the first-play key every time the cutscene is shown.
        PlayerPrefsUtility.SetBool("UserInfo.txt?tag=first", true);
    }

    void showTestBtn()
    {
        skipBtn.isEnabled = true;
    }

}

public class MovieShow : MonoBehaviour
{
    public UITexture movie;

    void Awake()
    {

        StartCoroutine(CoroutinePlayMovie());

    }

    public void OnEnable()
    {
    }


    protected IEnumerator CoroutinePlayMovie()
    {
        Handheld.PlayFullScreenMovie("movie.mov", Color.black, FullScreenMovieControlMode.CancelOnInput);
        // Waits two seconds of game time after starting playback, then logs; it does not wait for
        // the movie itself to end.
        yield return new WaitForSeconds(2);

        print("over");
    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(20, 10, 200, 50), "PLAY ControlMode.CancelOnTouch"))
        {
            Handheld.PlayFullScreenMovie("movie.mov", Color.black, FullScreenMovieControlMode.CancelOnInput);
        }

        if (GUI.Button(new Rect(20, 90, 200, 25), "PLAY ControlMode.Full"))
        {
            Handheld.PlayFullScreenMovie("movie.mov", Color.black, FullScreenMovieControlMode.Full);
        }

        if (GUI.Button(new Rect(20, 170, 200, 25), "PLAY ControlMode.Hidden"))
        {
            Handheld.PlayFullScreenMovie("movie.mov", Color.black, FullScreenMovieControlMode.Hidden);
        }

        if (GUI.Button(new Rect(20, 250, 200, 25), "PLAY ControlMode.Minimal"))
        {
            Handheld.PlayFullScreenMovie("movie.mov", Color.black, FullScreenMovieControlMode.Minimal);
        }
    }
}
