/*
 * On Start, posts TextToTranslate to APIUrl with two-letter codes for From and To, then logs the
 * reply or the error; the reply is not stored anywhere.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;

public class bl_TranslateManager : bl_MonoBehaviour
{
    [Header("Settings")]
    [SerializeField] string APIUrl;
    [SerializeField] Languages From;
    [SerializeField] Languages To;

    [Header("Log")]
    [TextArea(2, 5)]
    [SerializeField] string TextToTranslate;

    private bool isRequesting = false;

    void Start()
    {
        StartCoroutine(RequestTranslate(TextToTranslate, From, To));
    }

    IEnumerator RequestTranslate(string text, Languages from, Languages to)
    {
        // isRequesting drops a call while another request is in flight, and is cleared only after
        // the reply is handled.
        if (isRequesting)
            yield break;

        isRequesting = true;

        WWWForm wf = new WWWForm();
        wf.AddField("text", text);
        wf.AddField("from", GetLanguageCode(from));
        wf.AddField("to", GetLanguageCode(to));
        WWW w = new WWW(APIUrl, wf);
        yield return w;
        if (w.error == null)
        {
            Debug.Log(w.text);
        }
        else
        {
            Debug.LogError(w.error);
        }
        w.Dispose();
        isRequesting = false;
    }

    /// <summary>
    /// Maps a language to its two-letter ISO 639-1 code; any value without a case falls back to
    /// "es".
    /// </summary>
    string GetLanguageCode(Languages lang)
    {
        switch (lang)
        {
            case Languages.Chinese:
                return "zh";
            case Languages.English:
                return "en";
            case Languages.French:
                return "fr";
            case Languages.Portuguese:
                return "pt";
            case Languages.Spanish:
                return "es";
            case Languages.German:
                return "de";
            case Languages.Italian:
                return "it";
            case Languages.Russo:
                return "ru";
            case Languages.Japan:
                return "ja";
        }

        return "es";
    }
}
