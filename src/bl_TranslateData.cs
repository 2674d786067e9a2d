/*
 * Holds every translation entry and the text components that show them. bl_TranslateText
 * components register by key through RegisterText, which creates an entry for any key not seen
 * before. Lookups by key go through a dictionary that CacheKeys builds lazily and that
 * CleanReferences or UpdateList drops. SwitchLanguage stores the language, pushes the new text to
 * each registered component and then raises the static OnLanguage event for other listeners.
 */
using UnityEngine;
using System.Collections.Generic;

public class bl_TranslateData : ScriptableObject
{
    public Languages Language = Languages.English;
    public List<Translates> m_Translates = new List<Translates>();
    public delegate void LanguageChange();
    public static LanguageChange OnLanguage;

    /// <summary>
    /// Starts true so the first key lookup builds the cache; RegisterText sets it to false and
    /// CleanReferences sets it back to true.
    /// </summary>
    bool isReferencesCleaned = true;
    Dictionary<string, Translates> cacheTranslates = new Dictionary<string, Translates>();

    /// <summary>
    /// Looks up by list position. English returns the key itself, and so does any language without
    /// a case.
    /// </summary>
    public string GetTranslateText(int keyID)
    {
        Translates translate = m_Translates[keyID];
        switch (Language)
        {
            case Languages.English:
                return translate.Info.Key;
            case Languages.Spanish:
                return translate.Info.Spanish;
            case Languages.Russo:
                return translate.Info.Russo;
            case Languages.Portuguese:
                return translate.Info.Portuguese;
            case Languages.French:
                return translate.Info.French;
            case Languages.Chinese:
                return translate.Info.Chinese;
            case Languages.Japan:
                return translate.Info.Japan;
            default:
                return translate.Info.Key;
        }
    }

    /// <summary>
    /// An empty key is returned as is. Before the lookup, a cleaned state or an empty cache
    /// triggers CacheKeys, which also covers a cache emptied by UpdateList. A key with no entry, or
    /// with empty text for the current language, comes back unchanged.
    /// </summary>
    public string GetTranslateText(string keyID)
    {
        //avoid empty calls
        if (string.IsNullOrEmpty(keyID))
        {
            Debug.LogWarning("Set empty text!");
            return keyID;
        }

        //cache references ad key to avoid since it is slow
        if (isReferencesCleaned || cacheTranslates.Count <= 0)
            CacheKeys();
        
        if (cacheTranslates.ContainsKey(keyID))
        {
            var translate = cacheTranslates[keyID].GetTranslateText(Language);
            if (!string.IsNullOrEmpty(translate))
                return translate;
        }
        return keyID;
    }

    public void SwitchLanguage(Languages lang)
    {
        Language = lang;
        SetToAll();
        OnLanguageChange();
    }

    void SetToAll()
    {
        for (int i = 0; i < m_Translates.Count; i++)
        {
            m_Translates[i].SetText(Language);
        }
    }

    /// <summary>
    /// A known key gets the component added once; an unknown key becomes a new entry whose Key is
    /// the component's key.
    /// </summary>
    public void RegisterText(bl_TranslateText t)
    {
        string key = t.GetKey;
        int hasKey = this.hasKey(key);
        if (hasKey != -1)
        {
            if (!m_Translates[hasKey].Reference.Contains(t))
            {
                m_Translates[hasKey].Reference.Add(t);
            }
            else
            {
                Debug.Log("Text reference already exist");
            }
        }
        else
        {
            Translates ts = new Translates();
            ts.Reference.Add(t);
            ts.Info.Key = t.GetKey;
            m_Translates.Add(ts);
        }
        isReferencesCleaned = false;
    }

    /// <summary>
    /// Clears the references of every entry and the whole cache, not only the caller's. Further
    /// calls do nothing until another RegisterText.
    /// </summary>
    public void CleanReferences()
    {
        if (isReferencesCleaned)
            return;

        for (int i = 0; i < m_Translates.Count; i++)
        {
            m_Translates[i].Reference.Clear();
        }
        cacheTranslates.Clear();
        isReferencesCleaned = true;
    }

    /// <summary>
    /// When keys repeat, the first entry in the list wins.
    /// </summary>
    void CacheKeys()
    {
        for (int i = 0; i < m_Translates.Count; i++)
        {
            if (!cacheTranslates.ContainsKey(m_Translates[i].Info.Key))
                cacheTranslates.Add(m_Translates[i].Info.Key, m_Translates[i]);
        }
    }

    public void UnRegisterText()
    {

    }

    /// <summary>
    /// Linear search that returns the first index with that key, or -1 if there is none.
    /// </summary>
    int hasKey(string key)
    {
        for (int i = 0; i < m_Translates.Count; i++)
        {
            if (m_Translates[i].Info.Key == key)
            {
                return i;
            }
        }
        return -1;
    }

    public void UpdateList(List<Translates> lis)
    {
        m_Translates = lis;
        cacheTranslates.Clear();
    }

    public void OnLanguageChange()
    {
        if (OnLanguage != null)
            OnLanguage();
    }

    [System.Serializable]
    public class Translates
    {
        public List<bl_TranslateText> Reference = new List<bl_TranslateText>();
        public bl_TranslateInfo Info = new bl_TranslateInfo();

        /// <summary>
        /// Each registered component gets the translation, or the key when that translation is
        /// empty.
        /// </summary>
        public void SetText(Languages lang)
        {
            if (Reference == null || Reference.Count <= 0) { return; }

            string text = GetTranslateText(lang);
            for (int i = 0; i < Reference.Count; i++)
            {
                Reference[i].Set(string.IsNullOrEmpty(text) ? Info.Key : text);
            }
        }

        public string GetTranslateText(Languages lang)
        {
            switch (lang)
            {
                case Languages.English:
                    return Info.Key;
                case Languages.Spanish:
                    return Info.Spanish;
                case Languages.Russo:
                    return Info.Russo;
                case Languages.Portuguese:
                    return Info.Portuguese;
                case Languages.French:
                    return Info.French;
                case Languages.Chinese:
                    return Info.Chinese;
                case Languages.Japan:
                    return Info.Japan;
                default:
                    return Info.Key;
            }
        }
    }
}
