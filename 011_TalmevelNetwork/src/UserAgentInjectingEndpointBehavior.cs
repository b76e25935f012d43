/*
 * Sets a fixed User-Agent header on outgoing WCF client requests. When the behavior is applied to
 * a client endpoint, ApplyClientBehavior registers the same object as a message inspector.
 * BeforeSendRequest then finds or creates each message's HTTP request property and sets the header
 * there. The other hooks do nothing.
 */
namespace Talmevel.Network
{
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using System.ServiceModel.Dispatcher;
    using Talmevel.Shared;

    /// <summary>
    /// Client endpoint behavior that sends the Talmevel client user agent (Constants.TalmevelClientUserAgent) as the
    /// User-Agent header of every HTTP request on the endpoint.
    /// </summary>
    public class UserAgentInjectingEndpointBehavior : IEndpointBehavior, IClientMessageInspector
    {
        /// <summary>
        /// The class holds no fields, so this one shared instance can be added to many endpoints.
        /// </summary>
        public static readonly UserAgentInjectingEndpointBehavior Instance = new UserAgentInjectingEndpointBehavior();

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            clientRuntime.MessageInspectors.Add(this);
        }

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            object property;
            HttpRequestMessageProperty httpRequest;
            // An HTTP property already on the message is reused, so headers set there earlier are
            // kept alongside User-Agent.
            if (request.Properties.TryGetValue(HttpRequestMessageProperty.Name, out property))
            {
                httpRequest = (HttpRequestMessageProperty)property;
            }
            else
            {
                httpRequest = new HttpRequestMessageProperty();
                request.Properties.Add(HttpRequestMessageProperty.Name, httpRequest);
            }
            // The indexer overwrites any User-Agent already present.
            httpRequest.Headers["User-Agent"] = Constants.TalmevelClientUserAgent;
            // No correlation state is needed, because AfterReceiveReply ignores the reply.
            return null;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }
}
