using System.Collections;
using UnityEngine;

public static class bl_Utils
{
    public static void OpenWebLink(string url, bool newWindow)
    {
        Application.OpenURL(url);
    }

    /// <summary>
    /// The https form of the url when secure is set.
    /// </summary>
    public static string GetSecureURL(string url, bool secure)
    {
        return secure ? url.Replace("http://", "https://") : url;
    }

    public static class AnimatorUtils
    {
        /// <summary>
        /// Waits out the animator's current state, then switches its object off.
        /// </summary>
        public static IEnumerator WaitAnimationLenghtForDesactive(Animator animator)
        {
            yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);
            animator.gameObject.SetActive(false);
        }
    }

    public static class ColorUtils
    {
        /// <summary>
        /// Dark when its brightness is under half.
        /// </summary>
        public static bool isDarkColor(Color color)
        {
            return (0.299f * color.r + 0.587f * color.g + 0.114f * color.b) < 0.5f;
        }
    }
}
