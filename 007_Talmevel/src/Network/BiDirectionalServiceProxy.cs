/*
 * Wraps DuplexClientBase so a client holding a callback InstanceContext can call a service of
 * contract T and receive calls back on that context. The constructors pass straight through to the
 * base class. CreateUsingUrl builds the binding from the address scheme through GetWCFBinding,
 * swaps an http or https result for a duplex-capable binding, and only then constructs the proxy.
 */
using System;
using System.ServiceModel;

namespace Talmevel.Network
{
    public class BiDirectionalServiceProxy<T> : DuplexClientBase<T> where T : class
    {
        public BiDirectionalServiceProxy(InstanceContext callbackInstance) : base(callbackInstance) { }

        public BiDirectionalServiceProxy(InstanceContext callbackInstance, string endpointConfigurationName) : base(callbackInstance, endpointConfigurationName) { }

        public BiDirectionalServiceProxy(InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : base(callbackInstance, endpointConfigurationName, remoteAddress) { }

        public BiDirectionalServiceProxy(InstanceContext callbackInstance, string endpointConfigurationName, EndpointAddress remoteAddress) : base(callbackInstance, endpointConfigurationName, remoteAddress) { }

        public BiDirectionalServiceProxy(InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) : base(callbackInstance, binding, remoteAddress) { }

        /// <summary>
        /// Exposes the protected base Channel publicly, so callers can invoke contract operations
        /// without subclassing.
        /// </summary>
        public T Channel
        {
            get { return base.Channel; }
        }

        /// <summary>
        /// Uses the scheme-based binding with no size override, so the 64 MiB default limit and no
        /// custom timeouts apply. BasicHttpBinding carries no callbacks, so http and https go over
        /// NetHttpBinding (WebSockets) with the same security and limits.
        /// </summary>
        public static BiDirectionalServiceProxy<T> CreateUsingUrl(InstanceContext callbackInstance, string sCurrentSite)
        {
            // A malformed URL throws here, and an unsupported scheme throws inside GetWCFBinding,
            // so no proxy is built in either case.
            var endpointAddress = new EndpointAddress(sCurrentSite);
            var binding = endpointAddress.Uri.GetWCFBinding();
            // The as-cast yields null for net.tcp and net.pipe addresses, so those bindings are
            // used exactly as returned.
            var httpBinding = binding as BasicHttpBinding;
            if (httpBinding != null)
            {
                // Only the security mode, reader quotas and message size limit are carried over;
                // nothing else from the BasicHttpBinding reaches the new binding.
                binding = new NetHttpBinding(httpBinding.Security.Mode) { ReaderQuotas = httpBinding.ReaderQuotas, MaxReceivedMessageSize = httpBinding.MaxReceivedMessageSize };
            }

            var proxy = new BiDirectionalServiceProxy<T>(callbackInstance, binding, endpointAddress);

            return proxy;
        }
    }
}
