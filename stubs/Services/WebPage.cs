// Stand-in for the web page that hosts the game with Facebook's SDK (a sign-in service: not
// rebuilt). It answers the game's Application.ExternalCall calls as the page would, by SendMessage
// to the Facebook object, in the next frame.
using System.Linq;
using UnityEngine;

namespace Services
{
    public sealed class WebPage
    {
        readonly string objectName, userName, userId, pictureUrl;

        /// <summary>
        /// With no userName, the sign-in dialog stays open and nobody signs in.
        /// </summary>
        public WebPage(string objectName, string userName, string userId, string pictureUrl)
        {
            this.objectName = objectName;
            this.userName = userName;
            this.userId = userId;
            this.pictureUrl = pictureUrl;
        }

        public void Call(string function, object[] args)
        {
            switch (function)
            {
                case "LoginApp":
                    if (userName != null)
                    {
                        Send("Login", userName);
                        Send("SetID", userId);
                    }
                    break;
                case "get_picture":
                    Send("PictureCallBack", pictureUrl);
                    break;
                case "invite_friends":
                    Send("InviteCallBack", "4201");
                    break;
                case "FBShare":
                    Debug.Log("Shared on Facebook: " + string.Join(" | ", args));
                    break;
            }
        }

        void Send(string method, string value)
        {
            EngineHost.Later(() => EngineHost.Objects().FirstOrDefault(g => g.name == objectName)?.SendMessage(method, value));
        }
    }
}
