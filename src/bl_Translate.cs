/*
 * Language picker panel: SwitchLanguage sets the language on the translation data and disables
 * only the chosen button, and Show toggles the animator's show flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class bl_Translate : bl_MonoBehaviour
{
    [Header("References")]
    [SerializeField] private Button[] m_Buttons;
    [SerializeField] private Animator Anim;

    private bl_TranslateData Data;
    private bool isShow;

    void Awake()
    {
        Data = TranslateData;
        if (Data == null) { return; }
    }

    void SetButton(int id)
    {
        for (int i = 0; i < m_Buttons.Length; i++)
        {
            if (m_Buttons[i] == null)
                continue;
            m_Buttons[i].interactable = true;
        }
        m_Buttons[id].interactable = false;
    }

    public void SwitchLanguage(int code)
    {
        Data.SwitchLanguage((Languages)code);
        // The same code serves as the Languages value and as the button index, so m_Buttons must
        // follow that enum's order.
        SetButton(code);
    }

    public void Show()
    {
        isShow = !isShow;
        Anim.SetBool("show", isShow);
    }
}
