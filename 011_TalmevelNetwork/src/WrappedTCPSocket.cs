/*
 * Wraps a Socket so that blocking sends and receives are serialised per direction. One lock guards
 * Send and another guards Receive, so a send and a receive can run together while two sends, or
 * two receives, on the same socket run one after another. Other calls are forwarded to the socket.
 */
using System.Net;
using System.Net.Sockets;

namespace Talmevel.Network
{
    public class WrappedTCPSocket
    {
        protected Socket m_Socket = null;

        protected object m_SendLock = new object();
        protected object m_ReceiveLock = new object();

        public WrappedTCPSocket(Socket pSocket)
        {
            m_Socket = pSocket;
        }

        public void Close()
        {
            m_Socket.Close();
        }

        public void Bind(IPEndPoint pEndpoint)
        {
            m_Socket.Bind(pEndpoint);
        }

        public void Listen(int backlog)
        {
            m_Socket.Listen(backlog);
        }

        public void Connect(string host, int port)
        {
            m_Socket.Connect(host, port);
        }

        public void Connect(IPAddress address, int port)
        {
            m_Socket.Connect(address, port);
        }

        public WrappedTCPSocket Accept()
        {
            // Blocks until a client connects and returns the new connection wrapped, leaving this
            // listening socket open.
            return new WrappedTCPSocket(m_Socket.Accept());
        }

        public int SendSafe(byte[] buffer, int offset, int size, SocketFlags socketFlags)
        {
            lock (m_SendLock)
            {
                // Returns Socket.Send's byte count, which TalmevelSocketSendCallback compares
                // against the frame length.
                return m_Socket.Send(buffer, offset, size, socketFlags);
            }
        }
        public int ReceiveSafe(byte[] buffer, int offset, int size, SocketFlags socketFlags)
        {
            lock (m_ReceiveLock)
            {
                return m_Socket.Receive(buffer, offset, size, socketFlags);
            }
        }

        public EndPoint LocalEndPoint
        {
            get
            {
                return m_Socket.LocalEndPoint;
            }
        }

        public EndPoint RemoteEndPoint
        {
            get
            {
                return m_Socket.RemoteEndPoint;
            }
        }
    }
}
