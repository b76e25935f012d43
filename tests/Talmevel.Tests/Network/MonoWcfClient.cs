using System;
using System.Reflection;
using System.Runtime.Remoting;
using System.Threading;
using Talmevel.Network;

namespace Talmevel.Tests.Network
{
    /// <summary>
    /// Mono's WCF client proxy (ClientRealProxy) shares one event among a channel's Begin/End calls: each Begin sets
    /// it, each End waits for it and resets it. An End that does not directly follow a Begin therefore blocks for
    /// good. CQueueDataSenderExecutive keeps up to three chunk sends in flight and ends them after other calls
    /// (HarvestChunks, and DrainAllChunks when Dispose interrupts its thread), which Mono can't do. While this runs,
    /// it keeps that event set on the executive's receiver channel. Elsewhere it does nothing.
    /// </summary>
    internal sealed class MonoWcfClient : IDisposable
    {
        private readonly Timer timer;

        public MonoWcfClient(CQueueDataSenderExecutive executive)
            : this(executive, "m_pReceiverNetworkObject")
        {
        }

        /// <summary>The same for another owner of a receiver proxy (a ClientBase), kept in the named field.</summary>
        public MonoWcfClient(object executive, string proxyFieldName)
        {
            if (Type.GetType("Mono.Runtime") == null)
            {
                return;
            }
            FieldInfo proxyField = executive.GetType().GetField(proxyFieldName, BindingFlags.Instance | BindingFlags.NonPublic);
            FieldInfo channelField = proxyField.FieldType.BaseType.GetField("inner_channel", BindingFlags.Instance | BindingFlags.NonPublic);
            timer = new Timer(_ =>
            {
                try
                {
                    object channel = channelField.GetValue(proxyField.GetValue(executive));
                    var realProxy = RemotingServices.GetRealProxy(channel);
                    ((EventWaitHandle)realProxy.GetType().GetField("wait", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(realProxy)).Set();
                }
                catch (Exception)
                {
                    // No proxy or channel yet.
                }
            }, null, 0, 5);
        }

        public void Dispose()
        {
            timer?.Dispose();
        }
    }
}
