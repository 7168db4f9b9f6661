// Stand-in for the AWS Mobile Analytics client (Amazon.MobileAnalytics.MobileAnalyticsManager): one instance per app id, nothing leaves the machine.
using System;
using System.Collections.Generic;
using Amazon.CognitoIdentity;

namespace Amazon.MobileAnalytics.MobileAnalyticsManager
{
    public sealed class MobileAnalyticsManager
    {
        private static readonly Dictionary<string, MobileAnalyticsManager> _instances = new Dictionary<string, MobileAnalyticsManager>();

        private MobileAnalyticsManager(string appId, CognitoAWSCredentials credentials, RegionEndpoint region)
        {
            AppId = appId;
            Credentials = credentials;
            Region = region;
        }

        public string AppId { get; private set; }

        public CognitoAWSCredentials Credentials { get; private set; }

        public RegionEndpoint Region { get; private set; }

        public static MobileAnalyticsManager GetOrCreateInstance(string appId, CognitoAWSCredentials credentials, RegionEndpoint region)
        {
            MobileAnalyticsManager manager;
            if (!_instances.TryGetValue(appId, out manager))
            {
                manager = new MobileAnalyticsManager(appId, credentials, region);
                _instances[appId] = manager;
                Console.WriteLine("[Amazon MobileAnalytics] session started: app {0}, region {1}", appId, region);
            }

            return manager;
        }
    }
}
