/*
 * Open passes the URL and the flag to whatever is subscribed to CallbackToOpen. The event starts
 * with an empty handler, so calling it with no subscribers does nothing instead of throwing.
 */
using System;

namespace SeltaVel.Core.UnityCallbacks
{
    public static class OpenUrl
    {



        /// <summary>
        /// DO NOT SET THESE YO
        /// </summary>
        public static event Action<string, bool> CallbackToOpen = (s, b) => {  };

        public static void Open(string url, bool forceWebBrowser = false)
        {
            CallbackToOpen(url, forceWebBrowser);
        }





    }
}
