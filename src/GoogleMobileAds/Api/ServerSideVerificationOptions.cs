namespace GoogleMobileAds.Api {
    /// <summary>
    /// A class that wraps server side verification options.
    /// </summary>
    public class ServerSideVerificationOptions {
        /// <summary>
        /// Builder class for server side verification options.
        /// </summary>
        public class Builder {
            /// <summary>
            /// User ID to use with server-to-server reward callbacks.
            /// </summary>
            internal string UserId { get; private set; }

            /// <summary>
            /// Custom data for server-to-server reward callbacks.
            /// </summary>
            internal string CustomData { get; private set; }

            /// <summary>
            /// Sets the user ID for server-to-server callbacks.
            /// </summary>
            /// <param name="userId">User identifier.</param>
            /// <returns>The same Builder instance.</returns>
            public Builder SetUserId(string userId) {
                // Returns this builder so the setter calls can be chained before Build.
                UserId = userId;
                return this;
            }

            /// <summary>
            /// Sets the custom data for server-to-server callbacks.
            /// </summary>
            /// <param name="customData">Custom data.</param>
            /// <returns>The same Builder instance.</returns>
            public Builder SetCustomData(string customData) {
                CustomData = customData;
                return this;
            }

            /// <summary>
            /// Creates a new SSV options instance with this builder's parameter values.
            /// </summary>
            /// <returns>The built <see cref="ServerSideVerificationOptions"/> object.</returns>
            public ServerSideVerificationOptions Build() {
                // Each call makes a new options object from the builder's current values. Values
                // never set stay null.
                return new ServerSideVerificationOptions(this);
            }
        }

        /// <summary>
        /// User ID to use with server-to-server reward callbacks.
        /// </summary>
        public string UserId { get; private set; }

        /// <summary>
        /// Custom data for server-to-server reward callbacks.
        /// </summary>
        public string CustomData { get; private set; }

        /// <summary>
        /// Creates a new SSV options instance using the provided server side
        /// verification options.
        /// </summary>
        /// <param name="builder">The builder that holds the parameter values.</param>
        private ServerSideVerificationOptions(Builder builder) {
            UserId = builder.UserId;
            CustomData = builder.CustomData;
        }
    }
}
