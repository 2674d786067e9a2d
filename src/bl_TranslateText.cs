/*
 * Translates a UI Text in place. On Awake it takes the text as its key and registers with the
 * translation data. On each enable it shows the text for the current language, and Set lets
 * bl_TranslateData push a new one.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// For UI Text
/// </summary>
[AddComponentMenu("Belranix/Translate/Text", 1)]
[RequireComponent(typeof(Text))]
public class bl_TranslateText : bl_MonoBehaviour
{
    private Text m_Text;
    private bl_TranslateData Data;
    private string Key = string.Empty;

    void Awake()
    {
        m_Text = GetComponent<Text>();
        if (string.IsNullOrEmpty(Key))
        {
            Key = this.m_Text.text;
        }
        Data = TranslateData;
        // Without translation data the component disables itself and never registers.
        if (Data == null) { this.enabled = false; return; }
        Data.RegisterText(this);
    }
    void OnEnable()
    {
        m_Text.text = Data.GetTranslateText(Key);
    }

    private void OnDisable()
    {

    }

    void OnDestroy()
    {
        if (Data != null)
            Data.CleanReferences();
    }

    public void Set(string trans)
    {
        m_Text.text = trans;
    }

    public string GetKey
    {
        get
        {
            return Key;
        }
    }
}
