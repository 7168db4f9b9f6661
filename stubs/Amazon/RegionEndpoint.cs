// Stand-in for the AWS SDK's Amazon.RegionEndpoint (only the region the game's AmazonAnalyticsController names).
namespace Amazon
{
    public sealed class RegionEndpoint
    {
        public static readonly RegionEndpoint USEast1 = new RegionEndpoint("us-east-1");

        private RegionEndpoint(string systemName)
        {
            SystemName = systemName;
        }

        public string SystemName { get; private set; }

        public override string ToString()
        {
            return SystemName;
        }
    }
}
