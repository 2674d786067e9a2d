using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Events;

/// <summary>
/// Main Script of Facebook to handle logins, give Name/s and Settings
/// </summary>
[AddComponentMenu("Belranix/Facebook/API", 1)]
public class bl_Facebook : Singleton<bl_Facebook>
{
    [Separator("Info")]
    public string UserName;
    public string ID;
    public bool isLogin = false;

    [Separator("References")]
    [SerializeField] Text m_Text;
    Texture2D ProfileTexture;

    [Separator("Settings")]
    [SerializeField, TextArea(2,4)] string UserNameFormat = "Player: {0}";
    [SerializeField, CustomToggle] bool GetProfilePicture = true;
    [SerializeField, CustomToggle] bool UpperCase = true;
    [SerializeField, CustomToggle] bool CallOnStart = true;
    [SerializeField] Vector2 PictureSize = new Vector2(150, 150);

    [Separator("Event")]
    [SerializeField] OnLogin m_OnLogin = new OnLogin();
    [HideInInspector] public OnUpdateInfo m_OnUpdateInfo = new OnUpdateInfo();

    /// <summary>
    /// Singleton Asignation
    /// </summary>
    public static bl_Facebook Instance
    {
        get
        {
            return mInstance;
        }
        set
        {
            mInstance = value;
        }
    }

    void OnEnable()
    {
        // Only one instance should survive scene loads. A second copy destroys its whole
        // GameObject, including any other components on it.
        if (FindObjectOfType<bl_Facebook>() != null && FindObjectOfType<bl_Facebook>() != this)
        {
            /// If there is more one instance of this object destroy this instance
            Destroy(this.gameObject);
            return;
        }
        /// Propose it to don't destroy this object when you load other scene
        DontDestroyOnLoad(this.gameObject);
        /// Make it login and init
        if(CallOnStart)
            Call();
    }
    /// <summary>
    /// Init login process
    /// </summary>
  public void Call()
  {
     // ExternalCall runs the page's JavaScript function LoginApp. Nothing is returned here.
     Application.ExternalCall("LoginApp");//Init the login
  }

    /// <summary>
    /// When an user log in
    /// </summary>
    /// <param name="userName"></param>
    public void Login(string userName)
    {
        // UserName keeps the name as received. UpperCase only changes the displayed text.
        UserName = userName; 
        isLogin = true;
        //update name message if this script have a UI
        if (m_Text != null)
        {
            userName = (UpperCase) ? userName.ToUpper() : userName;
            m_Text.text = string.Format(UserNameFormat, userName); 
        }
        // Profile is left null, so picture listeners in bl_FacebookUI ignore this update.
        UIInfo Ui = new UIInfo();
        userName = (UpperCase) ? userName.ToUpper() : userName;
        Ui.UserName = string.Format(UserNameFormat, userName);
        Ui.Profile = null;
        m_OnUpdateInfo.Invoke(Ui);

        // GameData gets the name after UpperCase has been applied.
        GameData.UserName = userName;
    }

    /// <summary>
    /// Set the current user ID
    /// </summary>
    /// <param name="id"></param>
    public void SetID(string id)
    {
        // A null or empty id is still stored but fires no login event, welcome UI or picture
        // request. isLogin is set only by Login.
        ID = id;
        //Check if it contains the ID, if it contains means that the user logged in
        if (!string.IsNullOrEmpty(ID))
        {
            if(m_OnLogin != null)
            m_OnLogin.Invoke(); //Call the wellcome UI event

           if(FindObjectOfType<bl_FacebookWelcome>() != null)  //Show the welcome UI if there is one in the scene
            FindObjectOfType<bl_FacebookWelcome>().OnLogin();

            //If is enable, get the user profile picture
            if (GetProfilePicture)
            {
                // The picture arrives later, through PictureCallBack with a URL.
                CallProfilePicture();
            }
        }
    }

    /// <summary>
    /// Init facebook invitation request
    /// </summary>
    public void InviteFriends(string text)
    {
        Application.ExternalCall("invite_friends", text);
    }

    /// <summary>
    /// Recive a invitation callback
    /// </summary>
    /// <param name="code"></param>
    public void InviteCallBack(string code)
    {
        // Only replies containing 4201 are logged. Any other reply is ignored.
        if (code.Contains("4201"))
        {
            Debug.Log("Invite Canceled");
        }
    }

    /// <summary>
    /// Request the user profile picture
    /// </summary>
    void CallProfilePicture()
    {
        // Size is sent as two floats, 150 and 150 by default.
        Application.ExternalCall("get_picture", PictureSize.x,PictureSize.y);
    }
    /// <summary>
    /// The picture of the user was downloaded
    /// </summary>
    /// <param name="url"></param>
    public void PictureCallBack(string url)
    {
        StartCoroutine(DownloadProfilePicture(url));
    }

    IEnumerator DownloadProfilePicture(string url)
    {
        WWW w = new WWW(url);//get the picture
        yield return w;//wait to load
        // A null error means the download finished. A null texture is then logged with the body
        // text instead of reaching listeners.
        if (w.error == null)//if there is not any error
        {
            ProfileTexture = w.texture;//asign the picture to the texture type
            if (ProfileTexture == null)
            {
                Debug.LogWarning("Empty Picture:" + w.text);
            }
            else
            {
                UIInfo Ui = new UIInfo();
                // UserName is empty so name labels in bl_FacebookUI skip this picture update.
                Ui.UserName = string.Empty;
                Ui.Profile = ProfileTexture;
                m_OnUpdateInfo.Invoke(Ui);
            }
        }
        else
        {//if there is a error show it
            Debug.LogError(w.error);
        }
        w.Dispose();
    }

    /// <summary>
    /// is this ID mine??
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool isMine(string id)
    {
        // This returns false until Login runs, even if SetID already stored a matching id. The
        // comparison is ordinal and case-sensitive.
        if (!isLogin) return false;
        return string.Equals(id, ID);
    }

    #region Vars Class
    /// <summary>
    /// Event type when a user log in
    /// </summary>
    [System.Serializable]
    public class OnLogin : UnityEvent
    {

    }

    /// <summary>
    /// Listeners are added from code, as bl_FacebookUI does in OnEnable.
    /// </summary>
    public class OnUpdateInfo :UnityEvent<UIInfo> { }

    [System.Serializable]
    public class UIInfo
    {
        public string UserName;
        public Texture2D Profile;
    }
    #endregion
}
