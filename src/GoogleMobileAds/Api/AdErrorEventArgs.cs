using System;

namespace GoogleMobileAds.Api {
    /// <summary>
    /// Event args passed in a failed to show event.
    /// </summary>
    public class AdErrorEventArgs : EventArgs {
        /// <summary>
        /// Gets the message associated with the event.
        /// </summary>
        public String Message { get; set; }
    }
}
