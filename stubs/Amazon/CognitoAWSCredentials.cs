// Stand-in for the AWS SDK's Amazon.CognitoIdentity.CognitoAWSCredentials: holds the pool and region, reaches no service.
namespace Amazon.CognitoIdentity
{
    public class CognitoAWSCredentials
    {
        public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region)
        {
            IdentityPoolId = identityPoolId;
            Region = region;
        }

        public string IdentityPoolId { get; private set; }

        public RegionEndpoint Region { get; private set; }
    }
}
