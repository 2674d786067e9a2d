/*
 * Sends the four inspector-set strings to the hosting web page's FBShare function when Share runs;
 * nothing is returned or checked.
 */
using UnityEngine;

/// <summary>
/// Helper script for share button
/// </summary>
[AddComponentMenu("Belranix/Facebook/Share", 1)]
public class bl_FacebookShare : MonoBehaviour
{
    [Separator("Share")]
    [SerializeField, TextArea(1,2)] string Name;
    [SerializeField, TextArea(2,7)] string Caption = "Play this fun game";
    [SerializeField, TextArea(4, 8)] string Description = "This game is so fun, play it and try to beat my score in the worldwide ranking.";
    [SerializeField] string Link = "https://apps.facebook.com/";
    //Init the share process
    public void Share()
    {
        // Link goes third, before Description, so the page receives the values in this order.
        Application.ExternalCall("FBShare", Name, Caption, Link, Description);
    }
}
