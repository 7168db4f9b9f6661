// Stand-in for the AWS SDK's Amazon.CognitoIdentity.CognitoAWSCredentials: reaches no service.
namespace Amazon.CognitoIdentity
{
    public class CognitoAWSCredentials
    {
        public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region)
        {
        }
    }
}
