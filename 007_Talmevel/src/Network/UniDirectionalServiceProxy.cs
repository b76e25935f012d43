/*
 * Wraps ClientBase for calls to contract T without a callback, keeping its own ChannelFactory
 * alongside the base class's. Each constructor except the parameterless one builds that factory
 * from the same arguments it gives the base and runs ConfigureChannelFactory. That step adds
 * caller-supplied endpoint behaviors and sets the serializer object-graph limit from settings.
 * CreateChannel then hands out channels from that factory, falling back to the base factory when
 * none was built. CreateUsingUrl derives the binding from the URL scheme and can override all four
 * binding timeouts.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

namespace Talmevel.Network
{
    public class UniDirectionalServiceProxy<T> : ClientBase<T> where T : class
    {
        /// <summary>
        /// Null only after the parameterless constructor. This factory is separate from the base's
        /// ChannelFactory, so changes made through the base's Endpoint or ChannelFactory properties
        /// don't reach channels created here.
        /// </summary>
        private ChannelFactory<T> channelFactory;

        private void ConfigureChannelFactory(ChannelFactory<T> channelFactory, IEnumerable<IEndpointBehavior> endpointBehaviors) 
        {
            if (channelFactory == null) 
            {
                throw new ArgumentNullException("channelFactory");
            }

            if (endpointBehaviors != null)
            {
                // Behaviors are appended in enumeration order; adding a behavior whose type is
                // already on the endpoint makes KeyedByTypeCollection.Add throw.
                foreach (var behavior in endpointBehaviors)
                {
                    channelFactory.Endpoint.Behaviors.Add(behavior);
                }
            }

            // Only operations carrying a DataContractSerializerOperationBehavior are changed;
            // operations using another serializer keep their limits. The value is
            // MaxItemsInObjectGraph from settings, 1048576 by default.
            foreach (var operation in channelFactory.Endpoint.Contract.Operations)
            {
                var serializerOperationBehavior = operation.Behaviors.Find<DataContractSerializerOperationBehavior>();
                if (serializerOperationBehavior != null)
                {
                    serializerOperationBehavior.MaxItemsInObjectGraph = Properties.Settings.Default.MaxItemsInObjectGraph;
                }
            }
        }

        public UniDirectionalServiceProxy()
        {
        }

        public UniDirectionalServiceProxy(string endpointConfigurationName, IEnumerable<IEndpointBehavior> endpointBehaviors = null) : base(endpointConfigurationName)
        {
            // Built from the same configuration name as the base, so both factories read the same
            // endpoint settings.
            this.channelFactory = new ChannelFactory<T>(endpointConfigurationName);
            this.ConfigureChannelFactory(this.channelFactory, endpointBehaviors);
        }

        public UniDirectionalServiceProxy(string endpointConfigurationName, string remoteAddress, IEnumerable<IEndpointBehavior> endpointBehaviors = null) : base(endpointConfigurationName, remoteAddress)
        {
            // remoteAddress replaces the configured address in both the base and this factory.
            this.channelFactory = new ChannelFactory<T>(endpointConfigurationName, new EndpointAddress(remoteAddress));
            this.ConfigureChannelFactory(this.channelFactory, endpointBehaviors);
        }

        public UniDirectionalServiceProxy(string endpointConfigurationName, EndpointAddress remoteAddress, IEnumerable<IEndpointBehavior> endpointBehaviors = null) : base(endpointConfigurationName, remoteAddress)
        {
            this.channelFactory = new ChannelFactory<T>(endpointConfigurationName, remoteAddress);
            this.ConfigureChannelFactory(this.channelFactory, endpointBehaviors);
        }

        public UniDirectionalServiceProxy(Binding binding, EndpointAddress remoteAddress, IEnumerable<IEndpointBehavior> endpointBehaviors = null) : base(binding, remoteAddress)
        {
            this.channelFactory = new ChannelFactory<T>(binding, remoteAddress);
            this.ConfigureChannelFactory(this.channelFactory, endpointBehaviors);
        }

        /// <summary>
        /// ClientBase calls this when it first needs a channel, such as on the first read of
        /// Channel. The override makes those channels come from the configured factory, and the
        /// lock serializes factory use on this instance.
        /// </summary>
        protected override T CreateChannel()
        {
            T channel = default(T);
            lock (this)
            {
                if (this.channelFactory == null)
                {
                    // After the parameterless constructor, the base factory is used unchanged, so
                    // no extra behaviors or graph limit apply.
                    channel = base.CreateChannel();
                }
                else
                {
                    channel = this.channelFactory.CreateChannel();
                }
            }
            return channel;
        }

        public T Channel
        {
            get { return base.Channel; }
        }

        public static UniDirectionalServiceProxy<T> CreateUsingUrl(string sCurrentSite, TimeSpan? timeout = null, IEnumerable<IEndpointBehavior> endpointBehaviors = null, int? maxReceivedMessageSizeOverride = null)
        {
            var endpointAddress = new EndpointAddress(sCurrentSite);
            var binding = endpointAddress.Uri.GetWCFBinding(maxReceivedMessageSizeOverride);
            // A null timeout keeps the binding's own values, including the named-pipe
            // ReceiveTimeout from settings; a value such as 30 seconds replaces the open, close,
            // receive and send timeouts alike.
            if (timeout != null)
            {
                binding.CloseTimeout = timeout.Value;
                binding.OpenTimeout = timeout.Value;
                binding.ReceiveTimeout = timeout.Value;
                binding.SendTimeout = timeout.Value;
            }

            // Uses the Binding constructor, so the behaviors and graph limit are applied before
            // any channel exists.
            var proxy = new UniDirectionalServiceProxy<T>(binding, endpointAddress, endpointBehaviors);
            return proxy;
        }
    }
}
