// Stand-in for AWSSDK.AutoScaling (not served for SDK v4): only the members 010's AwsHelpers.ScaleInInstance calls.
// Terminating an instance in an Auto Scaling group can't be done here, so every request is answered as not done
// (501 Not Implemented, with the reason in the activity's status message) and the caller takes its failure path.
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Amazon.AutoScaling.Model;
using Amazon.Runtime;

namespace Amazon.AutoScaling
{
    public class AmazonAutoScalingClient : IDisposable
    {
        public AmazonAutoScalingClient(AWSCredentials credentials, RegionEndpoint region)
        {
        }

        public Task<TerminateInstanceInAutoScalingGroupResponse> TerminateInstanceInAutoScalingGroupAsync(
            TerminateInstanceInAutoScalingGroupRequest request, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(new TerminateInstanceInAutoScalingGroupResponse
            {
                HttpStatusCode = HttpStatusCode.NotImplemented,
                Activity = new Activity { StatusMessage = $"Auto Scaling is not available here; instance {request.InstanceId} was not terminated." },
            });
        }

        public void Dispose()
        {
        }
    }
}

namespace Amazon.AutoScaling.Model
{
    public class TerminateInstanceInAutoScalingGroupRequest
    {
        public string InstanceId { get; set; }

        public bool ShouldDecrementDesiredCapacity { get; set; }
    }

    public class TerminateInstanceInAutoScalingGroupResponse : AmazonWebServiceResponse
    {
        public Activity Activity { get; set; }
    }

    public class Activity
    {
        public string StatusMessage { get; set; }
    }
}
