// Stand-in for the game's payment checker server (billing: not rebuilt). It answers
// "success|TXN|STATUS" once for a payment that a test's own call to MarkPaid marked paid, and every
// other request unpaid. No setting, argument, command or request marks a payment paid.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Services
{
    public sealed class CheckerService
    {
        readonly Dictionary<string, string> paid = new Dictionary<string, string>();

        /// <summary>
        /// For tests only: the user's payment for the product came in. Returns its transaction id.
        /// </summary>
        public string MarkPaid(string user, string productName)
        {
            string txn = Guid.NewGuid().ToString("N").Substring(0, 17).ToUpperInvariant();
            lock (paid)
                paid[user + "|" + productName] = txn;
            return txn;
        }

        internal string Answer(NameValueCollection form)
        {
            lock (paid)
            {
                if (paid.Remove(form["user"] + "|" + form["productname"], out string txn))
                    return $"success|{txn}|Completed";
            }
            return $"unpaid|no payment of {form["price"]} for {form["productname"]} by {form["user"]}";
        }
    }
}
