// Stand-in for AWSSDK.ECS (not served for SDK v4): only what 019's EcsClientFactory.Create names, the client
// interface and the constructor. Nothing in the tree calls an ECS operation, and none can be done here.
using Amazon.Runtime;

namespace Amazon.ECS
{
    public interface IAmazonECS
    {
    }

    public class AmazonECSClient : IAmazonECS
    {
        public AmazonECSClient(AWSCredentials credentials, RegionEndpoint region)
        {
        }
    }
}
