/*
 * Stores one key and its text in each supported language. Set writes only the field for the given
 * language, leaves Key alone and ignores any language without a field here. Lookups in
 * bl_TranslateData return Key for English rather than the English field.
 */
using UnityEngine;
[System.Serializable]
public class bl_TranslateInfo
{
    public string Key;

    [Header("Languages")]
    public string Spanish;
    public string English;
    public string Portuguese;
    public string Russo;
    public string French;
    public string Chinese;
    public string Japan;

    public void Set(string trans, Languages lan)
    {
        switch (lan)
        {
            case Languages.Spanish:
                Spanish = trans;
                break;
            case Languages.English:
                English = trans;
                break;
            case Languages.Portuguese:
                Portuguese = trans;
                break;
            case Languages.Russo:
                Russo = trans;
                break;
            case Languages.French:
                French = trans;
                break;
            case Languages.Chinese:
                Chinese = trans;
                break;
            case Languages.Japan:
                Japan = trans;
                break;
        }
    }
}
