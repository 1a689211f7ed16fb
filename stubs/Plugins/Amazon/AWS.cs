// Stand-in for the AWS SDK for Unity (Amazon, Cognito, DynamoDB): nothing is sent anywhere; the DynamoDB context keeps saved items in memory.
using UnityEngine;
using Amazon.CognitoIdentity;

namespace Amazon
{
    public static class UnityInitializer
    {
        /// <summary>
        /// Only logs here; the real SDK attaches its main-thread dispatcher to this GameObject so
        /// service callbacks can run on Unity's main thread.
        /// </summary>
        public static void AttachToGameObject(GameObject gameObject)
        {
            Debug.Log("AWS: attached to " + gameObject.name);
        }
    }

    public class RegionEndpoint
    {
        public static readonly RegionEndpoint USEast1 = new RegionEndpoint("us-east-1");

        RegionEndpoint(string systemName)
        {
            SystemName = systemName;
        }

        public string SystemName { get; private set; }
    }
}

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

namespace Amazon.DynamoDBv2
{
    public class AmazonDynamoDBClient
    {
        public AmazonDynamoDBClient(CognitoAWSCredentials credentials, RegionEndpoint region)
        {
            Credentials = credentials;
            Region = region;
        }

        public CognitoAWSCredentials Credentials { get; private set; }
        public RegionEndpoint Region { get; private set; }
    }
}
