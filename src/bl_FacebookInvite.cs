using UnityEngine;

/// <summary>
/// Helper script for the inivite button
/// </summary>
[AddComponentMenu("Belranix/Facebook/Invite", 1)]
public class bl_FacebookInvite : MonoBehaviour {

    [SerializeField, TextArea(2,3)] string Title = "Can you beat my score?";

    void Awake() {
        // This is checked once in Awake. A bl_Facebook that appears later does not re-enable the
        // button.
        if(FindObjectOfType<bl_Facebook>() == null)//if there is not a Facebook Object in the Scene instantly
        {
            gameObject.SetActive(false);//disable this
        }
    }
	
    /// <summary>
    /// On Invite Button
    /// </summary>
    public void Invite()
    {
        // Title is sent as the invitation message.
        bl_Facebook.Instance.InviteFriends(Title);
    }
}
