/*
 * Marks a UI element as having a tooltip. Pointer enter passes this component's Text and
 * BackgroundColor to the bl_Tooltip found at Awake, and pointer exit hides it; if none was found,
 * both do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class bl_TooltipUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [Separator("Info")]
    [TextArea(2, 3)]public string Text;
    public Color BackgroundColor = new Color(0,0,0,0.92f);

    private bl_Tooltip Tooltip;

    void Awake()
    {
        Tooltip = FindObjectOfType<bl_Tooltip>();
    }

    public void OnPointerEnter(PointerEventData e)
    {
        if (Tooltip != null)
        {
            Tooltip.Show(this);
        }
    }

    public void OnPointerExit(PointerEventData e)
    {
        if (Tooltip != null)
        {
            Tooltip.Hide();
        }
    }

}
