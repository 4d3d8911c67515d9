using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Failed to Load event args.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message { get; set; }
    }
}
