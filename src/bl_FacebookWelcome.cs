using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Helper scrpt for Welcome UI
/// </summary>
[AddComponentMenu("Belranix/Facebook/Welcome", 1)]
public class bl_FacebookWelcome : MonoBehaviour 
{
	#region Private & Hide
	[Header("References")]
	[SerializeField] Text m_Text;
	[SerializeField] GameObject WelcomeUI;
	bl_Facebook Facebook;

	[Header("Settings")]
	//Welcome message with name of the user
	[SerializeField,TextArea(2,4)]string UserNameFormat = "Player: {0}";	
	/// <summary>
	/// Seconds the message stays up before the out animation, from 1 to 10.
	/// </summary>
	[SerializeField, Range(1, 10)] float ShowWelcomeTime = 3;
	#endregion

	#region General Methods
	void Awake()
	{
		Facebook = FindObjectOfType<bl_Facebook>();
		if (WelcomeUI != null) { WelcomeUI.SetActive(false); }
    }
	#endregion

	#region Events
	//Called when a user is login
	public void OnLogin()
	{
		//Set name label
		m_Text.text = string.Format(UserNameFormat,Facebook.UserName);
		// Moves the welcome UI to draw above its sibling UI.
		transform.SetAsLastSibling();
		if(WelcomeUI != null)
			{
				WelcomeUI.SetActive(true);
				// Every login starts its own hide coroutine.
				StartCoroutine(HideWelcome());
			}
	}
	#endregion

	/// <summary>
	/// The wait uses the length of whatever state layer 0 is in when it is read.
	/// </summary>
	IEnumerator HideWelcome()
	{
		//wait X seconds
		yield return new WaitForSeconds(ShowWelcomeTime);
		//play the out animation
		WelcomeUI.GetComponent<Animator>().SetTrigger("show");
		//wait for the animation lenght
		yield return new WaitForSeconds(WelcomeUI.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
		//hidde the UI object
		WelcomeUI.SetActive(false);
	}
}
