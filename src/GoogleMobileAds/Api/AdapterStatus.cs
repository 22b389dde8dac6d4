using GoogleMobileAds.Api.Mediation;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the status of a mediation adapter's initialization.
    /// </summary>
    public class AdapterStatus
    {
        /// <summary>
        /// Gets the initialization state of the adapter.
        /// </summary>
        /// <value>The initialization state.</value>
        public AdapterState InitializationState { get; private set; }

        /// <summary>
        /// Gets the adapter initialization status description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; private set; }

        /// <summary>
        /// Gets the latency of the last initialization attempt.
        /// </summary>
        /// <value>The latency.</value>
        public int Latency { get; private set; }

        /// <summary>
        /// Internal, so only the ads library creates these. Outside code can only read the status,
        /// description and latency.
        /// </summary>
        internal AdapterStatus(AdapterState state, string description, int latency)
        {
            InitializationState = state;
            Description = description;
            Latency = latency;
        }
    }
}
