/*
 * Fills in missing translations by calling a web API. While idle, OnGUI shows one button per
 * target language, and each button starts Do from English. Do walks the translation list one entry
 * at a time, waiting for each RequestTranslate to finish, and writes every successful reply into
 * that entry's Info. While a request is in flight, OnGUI draws a progress bar instead of the
 * buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;

[AddComponentMenu("Belranix/Translate/Scene", 2)]
public class bl_TranslateScene : bl_MonoBehaviour
{
    [Header("Settings")]
    [SerializeField] string APIUrl;
    [SerializeField]Texture2D BarText;

    private bool isRequesting = false;
    private int current = 0;
    private List<bl_TranslateData.Translates> cacheTranslate = new List<bl_TranslateData.Translates>();

    void Start()
    {
        // Takes the same List object as the translation data, so replies written through t.Info
        // land in that data's entries.
        cacheTranslate = TranslateData.m_Translates;
    }

    /// <summary>
    /// Resets current so the progress bar restarts from empty. Yielding on each nested coroutine
    /// keeps the requests strictly sequential.
    /// </summary>
    IEnumerator Do(Languages from,Languages to)
    {
        if (isRequesting)
            yield break;

        current = 0;
        for (int i = 0; i < cacheTranslate.Count; i++)
        {
            yield return StartCoroutine(RequestTranslate(cacheTranslate[i], from, to));
            Debug.Log(string.Format("Translate: {0} of {1} - {2}", i + 1, cacheTranslate.Count, cacheTranslate[i].Info.Key));
        }
    }

    IEnumerator RequestTranslate(bl_TranslateData.Translates t, Languages from, Languages to)
    {
        if (isRequesting)
            yield break;

        // Entries that already have text for the target language are skipped but still counted as
        // done.
        if (!RequiereTranslate(t, to))
        {
            current++;
            yield break;
        }

        // current advances on a success or a skip. After an error it stays where it is, and Do
        // moves on to the next entry.
        isRequesting = true;

        WWWForm wf = new WWWForm();
        wf.AddField("text", t.Info.Key);
        wf.AddField("from", GetLanguageCode(from));
        wf.AddField("to", GetLanguageCode(to));
        WWW w = new WWW(APIUrl, wf);
        yield return w;
        if (w.error == null)
        {
            string output = w.text;
            Debug.Log(w.text);
            // The whole reply body becomes the entry's text for the target language.
            t.Info.Set(output, to);
            current++;
        }
        else
        {
            Debug.LogError(w.error);
        }
        w.Dispose();
        isRequesting = false;
    }

    /// <summary>
    /// Any language without a field here, such as German, always counts as needing translation.
    /// </summary>
    bool RequiereTranslate(bl_TranslateData.Translates t, Languages lang)
    {
        switch (lang)
        {
            case Languages.Spanish:
                return string.IsNullOrEmpty(t.Info.Spanish);
            case Languages.Russo:
                return string.IsNullOrEmpty(t.Info.Russo);
            case Languages.French:
                return string.IsNullOrEmpty(t.Info.French);
            case Languages.Portuguese:
                return string.IsNullOrEmpty(t.Info.Portuguese);
            case Languages.English:
                return string.IsNullOrEmpty(t.Info.English);
            case Languages.Chinese:
                return string.IsNullOrEmpty(t.Info.Chinese);
            case Languages.Japan:
                return string.IsNullOrEmpty(t.Info.Japan);
            default:
                return true;
        }
    }

    private void OnGUI()
    {
        if (isRequesting)
        {
            // Draws the bar twice from the same texture: first at full width, then the finished
            // part tinted green.
            GUI.DrawTexture(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 10, 400, 20), BarText);
            GUI.color = Color.green;
            // Each entry takes an equal slice of 400 px: with 20 entries each slice is 20 px, so 5
            // finished entries draw 100 px.
            float barSize = 400f / cacheTranslate.Count;
            float total = current * barSize;
            GUI.DrawTexture(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 10, total, 20), BarText);
            GUI.color = Color.white;
        }
        else
        {
            GUILayout.BeginArea(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 200, 400, 400));
            if (GUILayout.Button("Spanish"))
            {
                StartCoroutine(Do(Languages.English, Languages.Spanish));
            }

            if (GUILayout.Button("Portuguese"))
            {
                StartCoroutine(Do(Languages.English, Languages.Portuguese));
            }

            if (GUILayout.Button("Russo"))
            {
                StartCoroutine(Do(Languages.English, Languages.Russo));
            }

            if (GUILayout.Button("French"))
            {
                StartCoroutine(Do(Languages.English, Languages.French));
            }

            if (GUILayout.Button("Chinese"))
            {
                StartCoroutine(Do(Languages.English, Languages.Chinese));
            }

            if (GUILayout.Button("Japan"))
            {
                StartCoroutine(Do(Languages.English, Languages.Japan));
            }

            GUILayout.EndArea();
        }
    }

    /// <summary>
    /// Same mapping as in bl_TranslateManager: two-letter codes, with "es" as the fallback.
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
