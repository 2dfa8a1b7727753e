/*
 * Event arguments carrying one settable text Message, which stays null until a caller assigns it.
 */
using System;
using System.Runtime.CompilerServices;
using GoogleMobileAds;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        private string message;
        public AdFailedToLoadEventArgs() : base()
        {
        }
        public string Message
        {
            get
            {
                return message;
            }
            set
            {
                message = value;
            }
        }
    }
}
