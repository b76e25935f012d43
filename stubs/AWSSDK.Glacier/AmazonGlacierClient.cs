// Stand-in for AWSSDK.Glacier (not served for SDK v4): only the members 034's GlacierClientHelpers and 032's
// AsyncS3ContentStore call. Provisioned capacity can't be bought here, so the account holds none: the listing is empty
// and a purchase is answered 501 Not Implemented, which the caller reports as not purchased.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Amazon.Glacier.Model;
using Amazon.Runtime;

namespace Amazon.Glacier
{
    public class AmazonGlacierConfig
    {
        public RegionEndpoint RegionEndpoint { get; set; }

        public TimeSpan? Timeout { get; set; }
    }

    public class AmazonGlacierClient : IDisposable
    {
        public AmazonGlacierClient(AmazonGlacierConfig clientConfig)
        {
        }

        public AmazonGlacierClient(AWSCredentials credentials, AmazonGlacierConfig clientConfig)
        {
        }

        public AmazonGlacierClient(string awsAccessKeyId, string awsSecretAccessKey, AmazonGlacierConfig clientConfig)
        {
        }

        public Task<ListProvisionedCapacityResponse> ListProvisionedCapacityAsync(ListProvisionedCapacityRequest request, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(new ListProvisionedCapacityResponse { HttpStatusCode = HttpStatusCode.OK });
        }

        public Task<PurchaseProvisionedCapacityResponse> PurchaseProvisionedCapacityAsync(PurchaseProvisionedCapacityRequest request, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(new PurchaseProvisionedCapacityResponse { HttpStatusCode = HttpStatusCode.NotImplemented });
        }

        public void Dispose()
        {
        }
    }
}

namespace Amazon.Glacier.Model
{
    public class ListProvisionedCapacityRequest
    {
        public string AccountId { get; set; }
    }

    public class ListProvisionedCapacityResponse : AmazonWebServiceResponse
    {
        public List<ProvisionedCapacityDescription> ProvisionedCapacityList { get; set; } = new List<ProvisionedCapacityDescription>();
    }

    public class ProvisionedCapacityDescription
    {
        public string ExpirationDate { get; set; }
    }

    public class PurchaseProvisionedCapacityRequest
    {
        public string AccountId { get; set; }
    }

    public class PurchaseProvisionedCapacityResponse : AmazonWebServiceResponse
    {
    }
}
