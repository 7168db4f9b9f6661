/*
 * Maps a device push token to its Amazon SNS endpoint ARN, platform and player. It is marked
 * obsolete.
 */
namespace PokerKO.Domain
{
    [System.Obsolete("Need to be moved to PokerKO.Integration.Amazon")]
    public sealed class AmazonSNSDeviceEndpoint : DomainObject
    {
        public DevicePlatform Platform;
        public string EndpointArn;
        public string PlayerId;

        public AmazonSNSDeviceEndpoint() { }

        /// <summary>
        /// The device token becomes the inherited Id, so each token keys one endpoint record.
        /// </summary>
        public AmazonSNSDeviceEndpoint(string deviceToken, DevicePlatform platform, string endpointArn, string playerId)
        {
            Id = deviceToken;
            Platform = platform;
            EndpointArn = endpointArn;
            PlayerId = playerId;
        }

    }
}
