using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// With this script you can get de facebook user profile and get your user name
/// without coding, you only need to add this script in any Image or Text
/// and get refer to the facebook SDK object
/// </summary>
[AddComponentMenu("Belranix/Facebook/UI", 1)]
public class bl_FacebookUI : MonoBehaviour 
{
	#region Public & Hide
	public Type m_Type = Type.UserName;
	#endregion
	
	#region Private & Hide
	bl_Facebook Facebook;
	RawImage m_Image;
	Text m_Text;
	/// <summary>
	/// Set after the first accepted update. Later updates, such as a second login, are ignored for
	/// the life of this component.
	/// </summary>
	bool isReceive = false;
	#endregion

	#region Events
	void Awake()
	{
		Facebook = FindObjectOfType<bl_Facebook>();

        m_Image = GetComponent<RawImage>();

		m_Text = GetComponent<Text>();
		
		//if the image type is available begin with alpha 0 the image
		if (m_Image != null)
		{
			// The image starts invisible so the picture can fade in from 0 when it arrives.
			m_Image.canvasRenderer.SetAlpha(0);
		}
	}
	
	void OnEnable() 
	{
		// Facebook is looked up only once, in Awake. If none existed then, this component never
		// listens.
		if(Facebook != null)
		{//assing the method of the Facebook SDK
			Facebook.m_OnUpdateInfo.AddListener(OnUpdate);
		}
	}

	void OnDisable()
	{
		if(Facebook != null)
		{//unassing the method of the Facebook SDK
			Facebook.m_OnUpdateInfo.RemoveListener(OnUpdate);
		}
	}

    //Called when the Facebook SDK send the user data 
    public void OnUpdate(bl_Facebook.UIInfo info)
    {
        if (isReceive) return;

        //if the Image type is selected
        if (m_Type == Type.Picture)
        {
            //if the image component is not null
            if (m_Image != null && info.Profile != null)
            {      
                //asing the user profile picture texture to the image
                m_Image.texture = info.Profile;
               //fade in the image
                m_Image.CrossFadeAlpha(1, 2, true);//alpha 1 in 2s
                // Only a non-null picture counts as received. Name-only updates leave a Picture
                // slot waiting.
                isReceive = true;
            }
        }else if(m_Type == Type.UserName)
        {
            //if the text component is not null
            if (m_Text != null && !string.IsNullOrEmpty(info.UserName))
            {
                //asing the user name
                m_Text.text = info.UserName;
                // An empty name, as sent with picture updates, does not count as received.
                isReceive = true;
            }
        }  	
	}

	[System.Serializable]
	public enum Type
	{
		Picture,
		UserName
	}
	#endregion
}
