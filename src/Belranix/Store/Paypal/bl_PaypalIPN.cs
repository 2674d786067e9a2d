/*
 * Sends the player to a PayPal checkout page for a coin pack, then asks a separate server whether
 * that purchase went through. Process builds a web-payment query string from the serialized
 * settings and the product, opens it with Application.OpenURL and stores the product in
 * LastProduct. CheckPurchase works only after that: it posts the stored product and the current
 * user name to CheckerUrl and reads a pipe-separated reply. The isChecking flag stops a second
 * check from starting while one is in flight.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;
using System.Text;
using System;

namespace Belranix.Store.Paypal
{
    public class bl_PaypalIPN : bl_MonoBehaviour
    {
        [Separator("Information")]
        [SerializeField]private string BussinesEmail;
        [SerializeField] private string ListenerUrl;
        [SerializeField] private string ReturnUrl;
        [SerializeField] private string CheckerUrl;
        [CustomToggle]
        [SerializeField] private bool SandBox = false;

        /// <summary>
        /// Sent as currency_code through ToString, so the enum member name is the code that goes
        /// out, for example USD.
        /// </summary>
        [SerializeField] private Currency CurrencyCode = Currency.USD;
        
        string PaypalUrl = "https://www.paypal.com/us/cgi-bin/webscr";
        string PaypalSandboxUrl = "https://www.sandbox.paypal.com/us/cgi-bin/webscr";
        private bl_CoinsOption LastProduct;
        private bool isChecking = false;

        /// <summary>
        /// Returns false without opening anything when ListenerUrl is empty or the price is zero or
        /// negative. A true result means only that the URL was opened, not that anything was paid.
        /// </summary>
        public bool Process(bl_CoinsOption product, int ID)
        {
            if (string.IsNullOrEmpty(ListenerUrl)) { return false; }
            if (product.Price <= 0) { return false; }

            StringBuilder serverString = new StringBuilder();
            // Formats with two decimals and swaps any comma for a dot, so 4.99 under a
            // comma-decimal culture becomes "4,99" and then "4.99".
            string PriceStr = string.Format("{0:0.00}", product.Price).Replace(",", ".");
            var URLBase = SandBox ? PaypalSandboxUrl : PaypalUrl;
            serverString.Append(URLBase + "?cmd=_xclick&no_shipping=1&no_note=1&currency_code=" + CurrencyCode.ToString() + "&business=" + BussinesEmail);
            serverString.Append("&amount=" + PriceStr);
            serverString.AppendFormat("&item_name={0}", product.Name);
            serverString.AppendFormat("&item_number={0}", ID);
            // custom carries the user name, which the later checker post also sends.
            serverString.AppendFormat("&custom={0}", GameData.UserName);
            serverString.AppendFormat("&notify_url={0}", ListenerUrl);
            if(!ReturnUrl.Equals(string.Empty))
            {
                serverString.AppendFormat("&return={0}", ReturnUrl);
            }

            Application.OpenURL(serverString.ToString());
            LastProduct = product;
            Debug.Log(serverString.ToString());
            return true;
        }

        /// <summary>
        /// True means only that a check started; the outcome arrives through callback.
        /// </summary>
        public bool CheckPurchase(Action<string,string> callback)
        {
            if (LastProduct == null)
                return false;
            if (isChecking)
                return false;

            StartCoroutine(CheckPurchase(LastProduct, callback));
            return true;
        }

        IEnumerator CheckPurchase(bl_CoinsOption product,Action<string,string> callback)
        {
            isChecking = true;
            WWWForm form = new WWWForm();
            form.AddField("productname", product.Name);
            form.AddField("user", GameData.UserName);
            form.AddField("price", product.Price.ToString());
            WWW w = new WWW(CheckerUrl, form);
            yield return w;
            if (w.error == null)
            {
                // A reply such as "success|x|y" calls callback("x", "y"); any other reply is only
                // logged.
                string[] info = w.text.Split(new char[] { '|' });
                if (info[0].Contains("success"))
                {
                    callback(info[1], info[2]);
                }
                else
                {
                    Debug.Log(w.text);
                }
            }
            else
            {
                Debug.LogError(w.error);
            }
            isChecking = false;
            w.Dispose();
        }

        [Serializable]
        public enum Currency
        {
            EUR,
            USD,
            CAD
        }
    }
}
