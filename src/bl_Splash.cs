/*
 * Plays a timed splash screen. Awake decides whether to show it, resets the logo, starts DoSplash,
 * and can mute audio and fade it back in. Each frame DoSplash scales, moves and fades the logo and
 * fades the background while counting m_Duration down. Finish then raises m_OnFinish and
 * deactivates the object. Both fade decisions compare thresholds against the remaining time in
 * m_Duration. With SkipTest on, Awake does nothing and Start raises the event at once.
 */
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;

public class bl_Splash : MonoBehaviour
{
    [System.Serializable]
    public class OnFinish : UnityEvent { }

    [SerializeField, CustomToggle]
    private bool SkipTest = false;

    #region Preferences

    [SerializeField, Separator("References")]
    private RectTransform LogoRect;
    [SerializeField] RectTransform BackgroundRect;
    [SerializeField] CanvasGroup Vignette;
    [SerializeField] GameObject Content;

    [SerializeField, Separator("Settings"), Range(1, 10)] private float Duration = 2;
    [SerializeField, Range(1, 10)] private float LogoScaleDuration = 2;
    [SerializeField, CustomToggle] private bool SetAtLastSlibing = true;
    [SerializeField, CustomToggle] private bool FadeVolume = true;
    [SerializeField, CustomToggle] private bool OnlyOnFirstLoad = true;

    [Separator("Logo")]
    [SerializeField, Range(1, 10)] private float FadeLogoWhenTimeIn = 3;
    [SerializeField, Range(0.1f, 2)] private float FadeInLogoSpeed = 1;
    [SerializeField, Range(0.1f, 10)] private float FadeLogoSpeed = 1;
    [SerializeField, Range(0.1f, 5)] private float StartLogoSize = 1;
    [SerializeField, Range(0.1f, 5)] private float FinalLogoSize = 2;
    [SerializeField] private Vector2 StartLogoPosition = Vector2.zero;
    [SerializeField] private Vector2 FinalLogoPosition = Vector2.zero;

    [Separator("Background")]
    [SerializeField, Range(0, 10)] private float FadeBackgroundWhenTimeIn = 1;
    [SerializeField, Range(0.1f, 10)] private float FadeBackgroundSpeed = 1;
    [Range(0, 1)] public float VignetteAlpha = 1;

    [Separator("Audio")]
    [SerializeField, Range(0.01f, 10)] private float FadeInStartSpeed = 1;

    [Separator("Event")]
    [SerializeField]private OnFinish m_OnFinish = new OnFinish();
    #endregion

    #region Private Members
    private CanvasGroup LogoAlpha = null;
    private CanvasGroup BackgroundAlpha = null;
    private float m_Duration;
    private float logoSizeLerp;
    #endregion

    void Awake()
    {
        if (SkipTest) return;

        if (OnlyOnFirstLoad)
        {
            if (Time.realtimeSinceStartup > 10) // we verify that this is just loaded and not back from some scene
            {
                // The splash is skipped silently here: content is hidden, but m_OnFinish is not
                // invoked and no coroutine starts.
                Content.SetActive(false);
                return;
            }
        }

        if (SetAtLastSlibing)
        {
            transform.SetAsLastSibling();
        }

        Content.SetActive(true);
        GetReferences();
        StartCoroutine(DoSplash());
        if (FadeVolume)
        {
            // Volume is zeroed before the fade starts so it ramps up from silence; a
            // FadeInStartSpeed of 1 reaches full volume in about one second.
            AudioListener.volume = 0;
            StartCoroutine(FadeInVolume());
        }
    }

    void Start()
    {
        if (SkipTest)
        {
            if (m_OnFinish != null)
            {
                m_OnFinish.Invoke();
            }
            return;
        }
    }

    void GetReferences()
    {
        // Restarts the countdown from Duration and puts the logo at its start scale and position
        // with zero alpha, so it can fade in.
        m_Duration = Duration;

        if(LogoRect != null)
        {
            LogoRect.localScale = new Vector3(StartLogoSize, StartLogoSize, StartLogoSize);
            LogoRect.anchoredPosition = StartLogoPosition;
            LogoAlpha = LogoRect.GetComponent<CanvasGroup>();
            LogoAlpha.alpha = 0;
        }
       
        if(BackgroundRect != null)
        {
            BackgroundAlpha = BackgroundRect.GetComponent<CanvasGroup>();
        }
       
    }

    IEnumerator DoSplash()
    {
        while (m_Duration > 0)
        {
            Logo();
            Background();

            m_Duration -= Time.deltaTime;
            // The splash can end early: once the background alpha reaches 0, the loop exits even
            // with time left.
            if(BackgroundAlpha.alpha <= 0)
                break;

            yield return null;
        }

        Finish();
    }

    void Finish()
    {
        if (m_OnFinish != null)
        {
            m_OnFinish.Invoke();
        }

        // Stops all of this component's coroutines, including the volume fade if it is still
        // running, before the object is deactivated.
        StopAllCoroutines();
        gameObject.SetActive(false);
    }

    void Logo()
    {
        if (LogoRect == null)
            return;

        // Each frame lerps from the current scale with a growing factor, which eases out toward
        // FinalLogoSize instead of scaling linearly.
        LogoRect.localScale = Vector3.Lerp(LogoRect.localScale, new Vector3(FinalLogoSize, FinalLogoSize, FinalLogoSize), logoSizeLerp);
        if (StartLogoPosition != FinalLogoPosition)
        {
            LogoRect.anchoredPosition = Vector2.Lerp(LogoRect.anchoredPosition, FinalLogoPosition, logoSizeLerp);
        }

        if (logoSizeLerp < 1)
        {
            // The factor grows slowly: with LogoScaleDuration 2 at 60 fps, it adds about 0.0167 /
            // 100 ≈ 0.00017 per frame.
            logoSizeLerp += Time.deltaTime / (LogoScaleDuration * 50);
        }

        // Example: with Duration 5 and FadeLogoWhenTimeIn 3, the logo fades in during the first 2
        // seconds and fades out during the last 3.
        if (m_Duration <= FadeLogoWhenTimeIn)
        {
            if (LogoAlpha.alpha > 0)
            {
                LogoAlpha.alpha -= Time.deltaTime * FadeLogoSpeed;
            }
        }
        else
        {
            if (LogoAlpha.alpha < 1)
            {
                LogoAlpha.alpha += Time.deltaTime * FadeInLogoSpeed;
            }
        }
    }

    void Background()
    {
        if (BackgroundRect == null)
            return;

        // Example: with FadeBackgroundWhenTimeIn 1 and FadeBackgroundSpeed 1, the background fades
        // out over roughly the final second.
        if (m_Duration <= FadeBackgroundWhenTimeIn)
        {
            if (BackgroundAlpha.alpha > 0)
            {
                BackgroundAlpha.alpha -= Time.deltaTime * FadeBackgroundSpeed;
            }
        }
    }

    IEnumerator FadeInVolume()
    {
        while (AudioListener.volume < 1)
        {
            AudioListener.volume += Time.deltaTime * FadeInStartSpeed;
            // Time.deltaTime scales each step, so volume rises by about FadeInStartSpeed per
            // second.
            yield return new WaitForEndOfFrame();
        }
    }

}
