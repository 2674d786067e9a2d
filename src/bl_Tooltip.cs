/*
 * Drives a single tooltip panel that follows the mouse and fades in and out. Show copies text and
 * colors from a bl_TooltipUI, then restarts two coroutines: OnUpdate, which moves the panel to the
 * cursor every frame, and Fade. Hide stops the running Fade and starts a fade-out. Once alpha
 * reaches zero, that fade-out stops all coroutines, which also ends the follow loop.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using static bl_Utils;
public class bl_Tooltip : Singleton<bl_Tooltip>
{
    [Separator("Settings")]
    [SerializeField, Range(1, 20)]
   private float FadeSpeed = 10;
    [SerializeField]private Color LightColor = new Color(1, 1, 1,0.95f);
    [SerializeField] private Color DarkColor = new Color(0, 0, 0, 0.95f);

    private Text m_Text;
    private CanvasGroup Alpha;
    private Canvas m_Canvas;
    private RectTransform m_Transform;
    private Vector2 CurrentPivot;
    private Image m_Image;

    private void Awake()
    {
        m_Canvas = transform.root.GetComponent<Canvas>();
        Alpha = GetComponent<CanvasGroup>();
        m_Transform = GetComponent<RectTransform>();
        m_Text = GetComponentInChildren<Text>();
        m_Image = GetComponent<Image>();
        //avoid shown tooltips behind other window
        transform.parent.SetAsLastSibling();
        Alpha.alpha = 0;
    }

    /// <summary>
    /// Empty tool text keeps the previous text. StopAllCoroutines first ends any earlier follow
    /// loop or fade. Fade is started by name so that Hide can stop it by name.
    /// </summary>
    public void Show(bl_TooltipUI tool)
    {
        if (!string.IsNullOrEmpty(tool.Text))
        {
            m_Text.text = tool.Text;
        }

        if(m_Image != null)
        {
            m_Image.color = tool.BackgroundColor;
            // Picks the text color for contrast: light text on a dark background, dark text
            // otherwise.
            m_Text.color = ColorUtils.isDarkColor(tool.BackgroundColor) ? LightColor : DarkColor;
        }
        StopAllCoroutines();
        StartCoroutine(OnUpdate());
        StartCoroutine("Fade", false);
    }

    public void Hide()
    {
        StopCoroutine("Fade");
        StartCoroutine("Fade", true);
    }

    /// <summary>
    /// Update
    /// </summary>
    /// <returns></returns>
    IEnumerator OnUpdate()
    {
        while (true)
        {
            SetAnchor();
            Vector3 pos = bl_Extensions.CalculatePositionFromMouseToRectTransform(m_Canvas, Camera.current);
            m_Transform.position = pos;
            m_Transform.pivot = Vector2.Lerp(m_Transform.pivot, CurrentPivot,Time.deltaTime * 12);
            yield return null;
        }
    }

    IEnumerator Fade(bool Out)
    {
        if (Out)
        {
            while (Alpha.alpha > 0)
            {
                // At the default FadeSpeed of 10, a full fade takes about 0.1 s.
                Alpha.alpha -= Time.deltaTime * FadeSpeed;
                yield return null;
            }
            StopAllCoroutines();
        }
        else
        {
            while (Alpha.alpha < 1)
            {
                Alpha.alpha += Time.deltaTime * FadeSpeed;
                yield return null;
            }
        }
    }

    /// <summary>
    /// Based where in the screen is the mouse, set the pivot to avoid
    /// the tootlip drawned out the screen
    /// </summary>
    void SetAnchor()
    {
        Vector3 pos = Input.mousePosition;
        Vector2 newPivot = m_Transform.pivot;
        // A mouse right of center sets pivot x to 1.01 so the panel hangs left of the cursor; on a
        // 1920-wide screen, x 1500 is above 960 and picks 1.01. A mouse above center sets pivot y
        // to 1.01 so the panel hangs below the cursor.
        newPivot.x = pos.x > Screen.width / 2 ? 1.01f : -0.01f;
        newPivot.y = pos.y > Screen.height / 2 ? 1.01f : 0.0f;
        CurrentPivot = newPivot;
    }

    public static bl_Tooltip Instance
    {
        get { return mInstance; }
        set { mInstance = value; }
    }
}
