// Stand-in for the product's own server (recorder SOAP and REST APIs, upload API, chunk receiver, task service,
// operation records, transcription endpoint), which is not part of this tree. Each area keeps its routes and state in
// a file of its own (ProductServer.<Area>.cs) as part of this partial class. A licence answer from it is always
// "unavailable".
namespace StandInServers
{
    public partial class ProductServer : HttpStandIn
    {
        public ProductServer(int port = 0) : base(port)
        {
        }
    }
}
