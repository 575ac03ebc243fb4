/*
 * Small TCP client used by the debug robots. It opens sockets that connect asynchronously, writes
 * a Message into bytes and sends them asynchronously, and shuts sockets down. Completion callbacks
 * finish each connect and send, and log socket errors through Logger instead of letting them
 * escape. The instance is created lazily on first access and keeps no list of sockets, so the
 * caller owns each Socket it gets back.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.IO;

namespace GameNetwork
{
    public class DebugNetWork
    {
        private static DebugNetWork instance = null;
        /// <summary>
        /// Created on the first read, then the same object is returned.
        /// </summary>
        public static DebugNetWork Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DebugNetWork();
                }
                return instance;
            }
        }


        //socket连接
        private IPAddress Ip { get; set; }

        /// <summary>
        /// Starts an IPv4 TCP connect and returns at once. The socket's Connected stays false until
        /// ServerConnected has ended the connect. IPAddress.Parse throws on text that is not an
        /// address.
        /// </summary>
        public Socket NewSocket(string ip, int port)
        {
            Socket m_Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp); //创建socket
            // The socket itself is passed as the state, so the callback can end the connect on the
            // right socket.
            m_Socket.BeginConnect(IPAddress.Parse(ip), port, ServerConnected, m_Socket); //异步连接

            return m_Socket;
        }


        //异步连接回调函数
        public void ServerConnected(IAsyncResult ar)
        {
            Socket m_Socket = ar.AsyncState as Socket;
            // EndConnect finishes the connect; a refused or unreachable server is reported here.
            try
            {
                m_Socket.EndConnect(ar);
            }
            catch (SocketException e)
            {
                Logger.Instance.LogError("debug socket connect error : " + e.Message);
            }
        }

        //发送socket信息
        public void SendMessage(Message msg, Socket socket)
        {
            // The message is written into memory first so that the whole message goes out in one
            // BeginSend. MemoryStream.ToArray still works after the using block closes the stream.
            MemoryStream memoryStream = new MemoryStream();
            using (memoryStream)
            {
                msg.WriteToStream(memoryStream);
            }

            if (memoryStream == null)
            {
                Logger.Instance.LogDebug("send message is null");
                return;
            }
            // Sends the full buffer with no socket flags. SendToServer completes the send on the
            // same socket.
            socket.BeginSend(memoryStream.ToArray(), 0, memoryStream.ToArray().Length, 0, SendToServer, socket);
        }

        //发送数据回调
        void SendToServer(IAsyncResult ar)
        {
            Socket m_Socket = ar.AsyncState as Socket;
            // EndSend must be called to finish the async send; it rethrows any send error, which is
            // caught and logged here.
            try
            {
                m_Socket.EndSend(ar);
            }
            catch (SocketException e)
            {
                Logger.Instance.LogError("debug socket send error : " + e.Message);
            }
        }
        
        //关闭socket
        public void Close(Socket socket)
        {
            // Shutdown stops sending and receiving before Close releases the socket.
            socket.Shutdown(SocketShutdown.Both);
            socket.Close();
        }
        public delegate void ReceiveMessageHandler(Message message);


    }

}
