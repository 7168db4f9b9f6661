// Stand-in for the AWS Mobile Analytics client (Amazon.MobileAnalytics.MobileAnalyticsManager): one instance per app id, nothing leaves the machine.
using System;
using System.Collections.Generic;
using Amazon.CognitoIdentity;

namespace Amazon.MobileAnalytics.MobileAnalyticsManager
{
    public sealed class MobileAnalyticsManager
    {
        private static readonly Dictionary<string, MobileAnalyticsManager> _instances = new Dictionary<string, MobileAnalyticsManager>();

        /// <summary>
        /// Credentials are ignored, unlike the AWS client, which authenticates with them; region is
        /// only printed.
        /// </summary>
        public static MobileAnalyticsManager GetOrCreateInstance(string appId, CognitoAWSCredentials credentials, RegionEndpoint region)
        {
            MobileAnalyticsManager manager;
            if (!_instances.TryGetValue(appId, out manager))
            {
                manager = new MobileAnalyticsManager();
                _instances[appId] = manager;
                Console.WriteLine("[Amazon MobileAnalytics] session started: app {0}, region {1}", appId, region);
            }

            return manager;
        }
    }
}
