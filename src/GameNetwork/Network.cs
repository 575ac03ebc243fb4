/*
 * Runs the client's single TCP connection. A coroutine-driven state machine opens and reopens the
 * socket, a background thread frames incoming bytes into typed messages, and a per-frame coroutine
 * hands them to registered callbacks on the main thread. connectState is the shared signal: the
 * connect callback and the receive thread set it to success, fail or break, and CheckNetWork
 * reacts by reconnecting or by starting the heartbeat. serverMessage is the only queue between the
 * receive thread and the main thread, and both sides lock it. StreamWriter serializes objects by
 * reflection in FieldOrder order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
namespace GameNetwork
{
    /// <summary>
    /// 网络模型
    /// </summary>
    public class Network
    {
        #region 成员变量

        /// <summary>
        /// 单例
        /// </summary>
        private static Network instance = null;

        /// <summary>
        /// 异步套接字
        /// </summary>
        private Socket clientSocket;

        /// <summary>
        /// 读取偏移量
        /// </summary>
        private int bufferOffset = 0;

        /// <summary>
        /// 是否是重连
        /// </summary>
        private bool isReConnect = false;

        /// <summary>
        /// 连接是否完成
        /// </summary>
        private bool isConnectDone = false;

        /// <summary>
        /// Set true only once CheckNetWork has handled a successful connect, and cleared again on
        /// failure, break or Close.
        /// </summary>
        public bool IsConnectDone { get { return isConnectDone; } }
        /// <summary>
        /// 心跳间隔
        /// </summary>
        public float heard_time = 5f;

        /// <summary>
        /// 心跳协程
        /// </summary>
        public Coroutine head_cort = null;

        /// <summary>
        /// 读取消息线程
        /// </summary>
        private Thread receiveThread;

        /// <summary>
        /// 消息头大小
        /// </summary>
        private int needReadHeadSize = 12;
        /// <summary>
        /// 服务器Ip
        /// </summary>
        string remoteHostIPv4 = IPManager.Instance.ConnectIPv4;

        string remoteHostIPv6 = IPManager.Instance.ConnectIPv6;
        /// <summary>
        /// 服务器端口
        /// </summary>
        private int remotePort = 7233;

        /// <summary>
        /// 结果回馈回调
        /// </summary>
        private Dictionary<Msg_ID, ReceiveMessageHandler> responsCallbackHandler = new Dictionary<Msg_ID, ReceiveMessageHandler>();

        /// <summary>
        /// 服务器主动消息回调(数据层)
        /// </summary>
        private Dictionary<Msg_ID, ReceiveMessageHandler> serverInitiativeNotifyDataCallback = new Dictionary<Msg_ID, ReceiveMessageHandler>();

        /// <summary>
        /// 服务器主动消息回调(UI层)
        /// </summary>
        private Dictionary<Msg_ID, ReceiveMessageHandler> serverInitiativeNotifyUICallback = new Dictionary<Msg_ID, ReceiveMessageHandler>();

        /// <summary>
        /// 服务端消息
        /// </summary>
        private Queue<Message> serverMessage = new Queue<Message>();

        /// <summary>
        /// 网络断线场景重置
        /// </summary>
        private Dictionary<Scene, Action> netWorkReStoreCallback = new Dictionary<Scene, Action>();

        /// <summary>
        /// 服务端反馈信息
        /// </summary>
        private Dictionary<Msg_ID, Message> waiForServerResponse = new Dictionary<Msg_ID, Message>();
        /// <summary>
        /// 网络连接状态
        /// </summary>
        enum NetWorkConnectState
        {
            /// <summary>
            /// 初始化
            /// </summary>
            STATE_CONNECT_INIT,

            /// <summary>
            /// 初始化失败
            /// </summary>
            STATE_CONNECT_INIT_FAIL,

            /// <summary>
            /// 请求连接
            /// </summary>
            STATE_REQUEST_CONNECT,

            /// <summary>
            /// 连接中
            /// </summary>
            STATE_CONNECT_ING,

            /// <summary>
            /// 连接失败
            /// </summary>
            STATE_CONNECT_FAIL,

            /// <summary>
            /// 断线
            /// </summary>
            STATE_CONNECT_BREAK,

            /// <summary>
            /// 成功
            /// </summary>
            STATE_CONNECT_SUCCESS,

            /// <summary>
            /// 保持连接
            /// </summary>
            STATE_CONNECT_KEEP_ALIVE,

            /// <summary>
            /// 请求超时
            /// </summary>
            STATE_CONNECT_TIME_OUT,
        }
        /// <summary>
        /// 连接状态
        /// </summary>
        NetWorkConnectState connectState = NetWorkConnectState.STATE_CONNECT_INIT;
        #endregion

        #region 公共方法

        /// <summary>
        /// 单例
        /// </summary>
        public static Network Instance
        {
            // Creates the single instance on first access. Its field initializers read
            // IPManager.Instance, so an IPManager must have run Awake first or construction
            // throws.
            get
            {
                if (instance == null)
                    instance = new Network();
                return instance;
            }
        }

        public void RegistNetWorkReStoreCallback(Scene scene, Action callBack)
        {
            // Keeps one restore action per scene, and a later registration for the same scene
            // replaces the earlier one. CheckNetWork runs the action for PlayerInfo.CurScene only
            // after a reconnect succeeds.
            netWorkReStoreCallback[scene] = callBack;
        }

        /// <summary>
        /// 注册服务器主动通知消息回调
        /// </summary>
        /// <param name="msgID">消息唯一标识</param>
        /// <param name="handler">消息处理的委托</param>
        public void RegistNotifyUpdateDataCallback(Msg_ID msgID, ReceiveMessageHandler handler)
        {
            // The indexer replaces any data-layer handler already registered for this ID, so one
            // data handler per message ID runs.
            serverInitiativeNotifyDataCallback[msgID] = handler;
        }

        /// <summary>
        /// 注册服务器主动通知消息回调
        /// </summary>
        /// <param name="msgID">消息唯一标识</param>
        /// <param name="handler">消息处理的委托</param>
        public void RegistNotifyUpdateUICallback(Msg_ID msgID, ReceiveMessageHandler handler)
        {
            // One UI handler per ID. HandlerMessage calls it after the response handler and the
            // data handler for the same message.
            serverInitiativeNotifyUICallback[msgID] = handler;
        }

        /// <summary>
        /// 删除Ui接收回调
        /// </summary>
        /// <param name="msgID"></param>
        public void DeleteNotifyUpdateUICallback(Msg_ID msgID)
        {
            if (serverInitiativeNotifyUICallback.ContainsKey(msgID))
            {
                serverInitiativeNotifyUICallback.Remove(msgID);
            }
        }

        /// <summary>
        /// 处理服务器消息
        /// </summary>
        /// <returns></returns>
        public IEnumerator HandlerMessage()
        {
            // Takes at most one message per frame, so a burst of five queued messages needs five
            // frames to dispatch.
            while (true)
            {
                // The lock is held while the handlers run, so the receive thread waits at its
                // enqueue until this frame's handlers return.
                lock (serverMessage)
                {
                    if (serverMessage.Count > 0)
                    {
                        Message msg = serverMessage.Dequeue();
                        ReceiveMessageHandler handler;
                        // A reply to a tracked request removes its pending entry and closes the
                        // wait mask that SendMessage opened.
                        if (waiForServerResponse.ContainsKey((Msg_ID)msg.msgID))
                        {
                            waiForServerResponse.Remove((Msg_ID)msg.msgID);
                            WaitForMsgMask.Close();
                        }
                        // All three tables are checked and each matching handler runs, in order:
                        // response, data layer, UI layer. The response callback is left registered
                        // after it runs.
                        if (responsCallbackHandler.TryGetValue((Msg_ID)msg.msgID, out handler))
                        {
                            handler(msg);
                        }
                        if (serverInitiativeNotifyDataCallback.TryGetValue((Msg_ID)msg.msgID, out handler))
                        {
                            handler(msg);
                        }
                        if (serverInitiativeNotifyUICallback.TryGetValue((Msg_ID)msg.msgID, out handler))
                        {
                            handler(msg);
                        }
                    }
                }
                yield return new WaitForEndOfFrame();
            }
        }

        /// <summary>
        /// 检查网络
        /// </summary>
        public IEnumerator CheckNetWork()
        {
            // Polls connectState without end. FirstNetWorkConnect.StartCheckNetwork(false) stops
            // it from outside.
            while (true)
            {
                switch (connectState)
                {
                    case NetWorkConnectState.STATE_CONNECT_FAIL:
                    // Fail and break share one path. The heartbeat stops first so it cannot probe
                    // or close the socket being rebuilt. Reconnect then closes and re-creates the
                    // socket, and the 3-second wait spaces out retries while the new connect runs.
                    case NetWorkConnectState.STATE_CONNECT_BREAK:
                        {
                            if (head_cort != null)
                            {
                                GenericHelp.StopCor(head_cort);
                                head_cort = null;
                            }
                            PlayerInfo.PlayerOnline = false;
                            isConnectDone = false;
                            Reconnect();
                            // Set after Reconnect so that the next success runs the scene restore
                            // action and shows the connected message.
                            isReConnect = true;
                            yield return new WaitForSeconds(3);
                        }
                        break;
                    // Moving to KEEP_ALIVE at the end means this block runs once per successful
                    // connect. It runs again only when ServerConnected sets SUCCESS anew.
                    case NetWorkConnectState.STATE_CONNECT_SUCCESS:
                        {
                            if (isReConnect)
                            {
                                if (netWorkReStoreCallback.ContainsKey(PlayerInfo.CurScene))
                                {
                                    netWorkReStoreCallback[PlayerInfo.CurScene]();
                                }
                                isReConnect = false;
                                MessageBox.ShowText("网络连接成功!");
                            }
                            if (head_cort == null)
                            {
                                // A heartbeat is started only if none runs, so repeated successes
                                // do not stack heartbeat coroutines.
                                head_cort = GenericHelp.StartCor(Network.Instance.SendHeardBeat());
                            }
                            // Requests still waiting from before the reconnect are dropped: their
                            // mask is closed and the table is cleared below, so no reply to them
                            // is awaited.
                            if (waiForServerResponse.Count > 0)
                            {
                                WaitForMsgMask.Close();
                            }
                            WaitRelevant.Close(WaitRelevant.MaskType.Reconnect);
                            isConnectDone = true;
                            waiForServerResponse.Clear();
                            connectState = NetWorkConnectState.STATE_CONNECT_KEEP_ALIVE;
                            yield return new WaitForSeconds(1);
                        }
                        break;
                    // INIT, KEEP_ALIVE and every other state just poll again after one second.
                    default:
                        yield return new WaitForSeconds(1);
                        break;
                }
            }
        }

        /// <summary>
        /// Each round sends one heartbeat stamped with the current tick count and then waits
        /// heard_time seconds. The reply callback, run later by HandlerMessage, copies the sent
        /// ticks into Ticks. If Ticks is still 0 after the wait, no reply arrived in time.
        /// </summary>
        public IEnumerator SendHeardBeat()
        {
            while (true)
            {
                // No heartbeat is sent on the login scene or while the player is offline; the loop
                // only sleeps heard_time.
                if (PlayerInfo.CurScene != Scene.SCENE_LOGIN && PlayerInfo.PlayerOnline)
                {
                    long Ticks = 0;
                    long SendTicks = DateTime.Now.Ticks;
                    QueryAssmbly.C2S_Heartbeat(SendTicks, (receiveMessage) => { Ticks = SendTicks; });
                    Debug.Log("Send HeartBeat To Server -------------------");
                    yield return new WaitForSeconds(heard_time);
                    if (Ticks == 0)
                    {
                        // A missed reply alone does not drop the connection; the socket is closed
                        // only when the non-blocking probe also fails. After Close, the receive
                        // thread's next access fails and it sets the break state, which
                        // CheckNetWork turns into a reconnect.
                        if (!this.CheckConnect())
                        {
                            this.Close();
                        }
                    }
                }
                else
                {
                    yield return new WaitForSeconds(heard_time);
                }
            }
        }

        /// <summary>
        /// 创建套接字
        /// </summary>
        private void CreatSocketConnect()
        {
            // Shows the reconnect wait mask, which CheckNetWork closes on success. It also resets
            // the state to INIT so that CheckNetWork just waits while the connect is in flight.
            WaitRelevant.WaitReconnect("正在连接网络,请稍后...");
            this.connectState = NetWorkConnectState.STATE_CONNECT_INIT;

            AddressFamily tempAddrFamly = AddressFamily.InterNetwork;
            IPHostEntry host = null;
            try
            {
                // Only the IPv4 host string is resolved. The first resolved address picks both the
                // socket family and the endpoint, and an address whose text contains ':' is
                // treated as IPv6.
                host = Dns.GetHostEntry(remoteHostIPv4);
                if(host.AddressList[0].ToString().Contains(":"))
                {
                    tempAddrFamly = AddressFamily.InterNetworkV6;
                }
                else
                {
                    tempAddrFamly = AddressFamily.InterNetwork;
                }
            }
            catch (Exception)
            {
                // A lookup failure sets FAIL without creating a socket, so CheckNetWork retries
                // through Reconnect three seconds later.
                this.connectState = NetWorkConnectState.STATE_CONNECT_FAIL;
                return;
            }

            clientSocket = new System.Net.Sockets.Socket(tempAddrFamly, SocketType.Stream, ProtocolType.Tcp);

            IPEndPoint remoteEndPoint = new IPEndPoint(host.AddressList[0], remotePort);
            // The connect completes on another thread in ServerConnected, which sets the state
            // that CheckNetWork polls.
            clientSocket.BeginConnect(remoteEndPoint, new AsyncCallback(ServerConnected), clientSocket);
        }

        public string GetIp()
        {
            // Resolves a fixed host name and returns its first address as text. A failed lookup
            // throws to the caller.
            IPHostEntry ipp = Dns.GetHostEntry("www.game-site.example");
            return ipp.AddressList[0].ToString();
        }
        /// <summary>
        /// 开始接受消息
        /// </summary>
        public void StartReceive()
        {
            // Opens a connection only when there is no socket. With a socket already present it
            // does nothing, so reconnects go through Reconnect, which closes first.
            if (this.clientSocket == null)
            {
                this.CreatSocketConnect();
            }
        }

        /// <summary>
        /// 连接成功
        /// </summary>
        /// <param name="ar"></param>
        private void ServerConnected(IAsyncResult ar)
        {
            // Runs on the BeginConnect callback thread. EndConnect throws if the connect failed,
            // and that sets FAIL instead of starting a reader.
            Socket socket = (Socket)ar.AsyncState;
            try
            {
                socket.EndConnect(ar);
                // SUCCESS is set before the reader starts. CheckNetWork picks it up on its next
                // poll, within about a second.
                connectState = NetWorkConnectState.STATE_CONNECT_SUCCESS;
                receiveThread = new Thread(new ThreadStart(SysReceive));
                // A background thread does not keep the process alive when the application exits.
                receiveThread.IsBackground = true;
                receiveThread.Start();
            }
            catch (Exception)
            {
                connectState = NetWorkConnectState.STATE_CONNECT_FAIL;
            }
        }

        /// <summary>
        /// 系统暂时规定 最大消息长度为320KB 缓冲区设置为 32倍 = 10MB
        /// </summary>
        private void SysReceive()
        {
            // Frames the TCP stream. Bytes accumulate in buf from index 0, and the 12-byte head is
            // parsed to learn msgLen, the whole message length with the head included. The message
            // is parsed once all of it is present, and any bytes after it move to the front.
            // Example: with msgLen 40 and 50 bytes buffered, one message is parsed, the last 10
            // bytes move to index 0, bufCount becomes 10, and the loop waits for 2 more head
            // bytes.
            Socket tempSocket = clientSocket;
            int bufCount = 0;
            int needReadLen = needReadHeadSize;
            // 32 * 10240 = 327,680 bytes. msgLen is checked against this length, so a longer
            // message is rejected.
            byte[] buf = new byte[32 * 10240];
            while (true)
            {
                try
                {
                    // This reads the field, not tempSocket. After Close sets the field to null,
                    // this line throws and the general catch sets the break state.
                    if (!clientSocket.Connected)
                    {
                        connectState = NetWorkConnectState.STATE_CONNECT_BREAK;
                        break;
                    }
                        // Asking for at most Available bytes, and never more than the buffer's
                        // free space, keeps Receive from waiting for data that has not arrived.
                        int readSize = Math.Min(tempSocket.Available, buf.Length - bufCount);
                        bufCount += tempSocket.Receive(buf, bufCount, readSize, SocketFlags.None);
                        while (bufCount >= needReadLen)
                        {
                            // A base Message reads the head fields from index 0 to get msgLen and
                            // msgID.
                            MemoryStream ms = new MemoryStream(buf);
                            Message tempMsg = new Message();
                            using (ms)
                            {
                                tempMsg.ReadFromStream(ms, 0);
                            }
                            // A length below the head size or above the buffer can never be
                            // framed. The throw ends the thread, and the connection is marked
                            // broken.
                            if (tempMsg.msgLen < needReadHeadSize || tempMsg.msgLen > buf.Length)
                            {
                                throw new InvalidDataException("invalid message length : " + tempMsg.msgLen);
                            }
                            needReadLen = (int)tempMsg.msgLen;
                            if (bufCount >= tempMsg.msgLen)
                            {
                                ms = new MemoryStream(buf, 0, (int)tempMsg.msgLen);
                                // The concrete type is the ID's enum name with "_ID" removed, in
                                // the GameNetwork namespace, matched ignoring case. For example,
                                // S2C_ANNOUNCEMENT_ID resolves to GameNetwork.S2C_Announcement.
                                string className = ((Msg_ID)tempMsg.msgID).ToString();
                                className = "GameNetwork." + className.Replace("_ID", string.Empty);
                                UnityEngine.Debug.Log("From Server Receive Message : " + (Msg_ID)tempMsg.msgID);
                                try
                                {
                                    Message tempMessage = (Message)Activator.CreateInstance(Type.GetType(className, true, true));
                                    tempMessage.ReadFromStream(ms, 0);//读取当前消息
                                    // Enqueues under the same lock that HandlerMessage takes on
                                    // the main thread.
                                    lock (serverMessage)
                                        serverMessage.Enqueue(tempMessage);
                                }
                                catch (Exception e)
                                {
                                    // An unknown type or a parse error drops only this message.
                                    // Its bytes are still consumed below, so framing continues
                                    // with the next message.
                                    UnityEngine.Debug.Log(e);
                                }
                                // outLen counts the bytes already received past the end of this
                                // message.
                                int outLen = bufCount - (int)tempMsg.msgLen;
                                if (outLen != 0)//剩余有消息内容
                                {
                                    byte[] outBytes = new byte[outLen];
                                    Array.Copy(buf, (int)tempMsg.msgLen, outBytes, 0, outLen);
                                    Array.Clear(buf, 0, buf.Length);
                                    Array.Copy(outBytes, 0, buf, 0, outBytes.Length);
                                    UnityEngine.Debug.Log("out read len ----------------- : " + outLen);
                                }
                                else
                                {
                                    Array.Clear(buf, 0, buf.Length);
                                }
                                bufCount = outLen;
                                // Resetting to the head size lets the while loop parse another
                                // head at once if enough bytes remain.
                                needReadLen = needReadHeadSize;
                            }
                        }
                }
                catch (System.Net.Sockets.SocketException socketEx)
                {
                    // Any socket error other than native code 10035 ends the thread in the break
                    // state; that code leaves the loop polling again.
                    if (!socketEx.NativeErrorCode.Equals(10035))
                    {
                        connectState = NetWorkConnectState.STATE_CONNECT_BREAK;
                        break;
                    }
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.Log("soket exception ---------------------------:" + ex.Message);
                    connectState = NetWorkConnectState.STATE_CONNECT_BREAK;
                    break;
                }
            }

        }
        /// <summary>
        /// 重新连接
        /// </summary>
        private void Reconnect()
        {
            // Close sets clientSocket to null, so CreatSocketConnect builds a fresh socket, and a
            // new receive thread starts on success.
            this.Close();
            this.CreatSocketConnect();
        }

        private bool CheckConnect()
        {
            // With no socket, or one already reporting not connected, the probe is skipped.
            // Otherwise a zero-byte non-blocking send tests the link, and any exception counts as
            // disconnected. The original blocking mode is restored in finally.
            if (this.clientSocket == null || !clientSocket.Connected)
            {
                return false;
            }
            bool blockingState = clientSocket.Blocking;
            bool isState = false;
            try
            {
                byte[] tmp = new byte[1];
                clientSocket.Blocking = false;
                clientSocket.Send(tmp, 0, SocketFlags.None);
                isState = true;
            }
            catch (Exception)
            {

            }
            finally
            {
                clientSocket.Blocking = blockingState;
            }
            return isState;
        }
        /// <summary>
        /// 发送消息
        /// </summary>
        public void SendMessage(Message msg, ReceiveMessageHandler reponse_callback = null)
        {
            // Sending needs a socket in SUCCESS or KEEP_ALIVE that reports Connected. Otherwise
            // the player sees a wait message and the message is dropped, not queued.
            if (this.clientSocket == null || (this.connectState != NetWorkConnectState.STATE_CONNECT_SUCCESS && 
                                              this.connectState!= NetWorkConnectState.STATE_CONNECT_KEEP_ALIVE) || !this.clientSocket.Connected)
            {
                MessageBox.ShowText("正在等待网络连接！");
                return;
            }
            MemoryStream tempMs = new MemoryStream();
            using (tempMs)
            {
                // MemoryStream.ToArray still works after the stream is disposed, so writing inside
                // the using block is enough.
                msg.WriteToStream(tempMs);
            }
            if (tempMs == null)
            {
                Logger.Instance.LogDebug("send message is null");
                return;
            }
            // The callback is stored under the response ID that Request_Response_Dic maps this
            // request to, replacing any earlier callback for that response. HandlerMessage calls
            // it and closes the wait mask when that response arrives. A request with no mapping is
            // logged and sent without a callback.
            if (reponse_callback != null)
            {
                if (MsgID.Request_Response_Dic.ContainsKey((Msg_ID)msg.msgID))
                {
                    waiForServerResponse[MsgID.Request_Response_Dic[(Msg_ID)msg.msgID]] = msg;
                    WaitForMsgMask.Open();
                    this.responsCallbackHandler[MsgID.Request_Response_Dic[(Msg_ID)msg.msgID]] = reponse_callback;
                    UnityEngine.Debug.Log("Clien ----------------------Server" +
                                                "  MSG ：" +  
                                                    (Msg_ID)msg.msgID);
                }
                else
                {
                    Logger.Instance.LogDebug("regist response fail : " + msg.msgID);
                }
            }
            // BeginSend returns at once, and SendToServer completes it on another thread.
            clientSocket.BeginSend(tempMs.ToArray(), 0, tempMs.ToArray().Length, SocketFlags.None, new AsyncCallback(SendToServer), clientSocket);
        }

        private void SendToServer(IAsyncResult ar)
        {
            Socket socket = ar.AsyncState as Socket;
            // EndSend throws on that callback thread if the send failed.
            socket.EndSend(ar);
        }
        /// <summary>
        /// 关闭套接字
        /// </summary>
        public void Close()
        {
            // Stops the heartbeat, shuts down both directions and closes the socket even if the
            // shutdown throws. clientSocket becomes null, so the next StartReceive or Reconnect
            // creates a new one. connectState is not changed here.
            try
            {
                if (head_cort != null)
                {
                    GenericHelp.StopCor(head_cort);
                    head_cort = null;
                }
                if (clientSocket != null)
                {
                    clientSocket.Shutdown(SocketShutdown.Both);
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.Log("close sokect ex : " + e.Message);
            }
            finally
            {
                if (clientSocket != null)
                {
                    clientSocket.Close();
                }
                clientSocket = null;
                isConnectDone = false;
            }
        }
        /// <summary>
        /// 获取客户端Ip
        /// </summary>
        /// <returns></returns>
        public string GetClientIP()
        {
            // Returns the local endpoint text before its first ':', which for an IPv4 endpoint is
            // the address without the port. With no socket it returns a fixed string.
            if (this.clientSocket != null)
            {
                string s = clientSocket.LocalEndPoint.ToString();
                string[] result = s.Split(':');
                return result[0];
            }
            return "0.0.0";
        }
        #endregion
    }

    /// <summary>
    /// 获取网络信息
    /// </summary>
    class NetworkInfo
    {



        public NetworkInfo()
        {

        }

        /// <summary>
        /// 显示本地网络信息
        /// </summary>
        public static void DisplayTypeAndAddress()
        {
        }

        /// <summary>
        /// 获取本机境MAC地址
        /// </summary>
        /// <returns>以“-”分割</returns>
        public static string GetDefaultAdapterPhysicalAddress()
        {
            // Returns the address of the first enumerated interface, whatever its type or state,
            // in PhysicalAddress.ToString's format. With no interfaces it logs and returns an
            // empty string.
            NetworkInterface[] nis = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface ni in nis)
            {
                return ni.GetPhysicalAddress().ToString();
            }
            
            Logger.Instance.LogDebug("Error while get device physical address.");
            return "";
        }

    }
}

public class StreamWriter
{
    public static void WriteToStream(BinaryWriter writer, System.Type type, object obj)
    {
        // Writes every instance field of the type, public or not, in ascending FieldOrder. Every
        // field needs FieldOrderAttribute, or the [0] index throws. Values use BinaryWriter's
        // little-endian encodings.
        FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        IEnumerable<FieldInfo> selectedfi = from FieldInfo fi in fields orderby ((FieldOrderAttribute)fi.GetCustomAttributes(typeof(FieldOrderAttribute), false)[0]).Order select fi;
        foreach (FieldInfo fi in selectedfi)
        {
            if (fi.FieldType == typeof(string))
            {
                string str = (string)fi.GetValue(obj);
                // A string is written as its UTF-8 byte count as int32, then the bytes. Two ASCII
                // characters therefore take 4 + 2 = 6 bytes.
                byte[] byteTmp = System.Text.Encoding.UTF8.GetBytes(str);
                writer.Write(byteTmp.Length);
                writer.Write(byteTmp);
            }
            else if (fi.FieldType == typeof(ushort))
            {
                writer.Write((ushort)fi.GetValue(obj));
            }
            else if (fi.FieldType == typeof(long))
            {
                writer.Write((long)fi.GetValue(obj));
            }
            else if (fi.FieldType == typeof(uint))
            {
                writer.Write((uint)fi.GetValue(obj));
            }
            else if (fi.FieldType == typeof(int))
            {
                writer.Write((int)fi.GetValue(obj));
            }
            else if (fi.FieldType == typeof(byte))
            {
                writer.Write((byte)fi.GetValue(obj));
            }
            else if (fi.FieldType == typeof(bool))
            {
                writer.Write((bool)fi.GetValue(obj));
            }
            else if (fi.FieldType == typeof(float))
            {
                writer.Write((float)fi.GetValue(obj));
            }
            else if (fi.FieldType.IsClass)
            {
                // A List<T> is written as a uint count followed by each item. Any other class
                // field is written inline by recursion with no length or null marker, so the
                // reader must follow the same layout.
                if (fi.FieldType.IsGenericType && fi.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    System.Reflection.PropertyInfo countProperty = fi.FieldType.GetProperty("Count");
                    int len = (int)countProperty.GetValue(fi.GetValue(obj), null);
                    // Example: a List<byte> holding 3 cards writes 4 count bytes plus 3 item
                    // bytes, 7 bytes in all.
                    writer.Write((uint)len);
                    foreach (var item in (fi.GetValue(obj) as System.Collections.IEnumerable))
                    {
                        // Class items recurse, and string and value items go through SetValue
                        // with the same encodings as fields.
                        if (item.GetType().IsClass && item.GetType() != typeof(string))
                        {
                            WriteToStream(writer, item.GetType(), item);
                        }
                        else
                        {
                            SetValue(item.GetType(), item, writer);
                        }
                    }
                }
                else
                {
                    WriteToStream(writer, fi.FieldType, fi.GetValue(obj));
                }
            }           
            else
            {
                // Any other field type, for example an enum, is logged and contributes no bytes.
                Logger.Instance.LogError("WriteToStream get an unknown type.");
            }
        }
    }

    /// <summary>
    /// Writes one list item. An item type with no branch here writes nothing.
    /// </summary>
    private static void SetValue(System.Type type, object value, BinaryWriter writer)
    {
        if (type == typeof(string))
        {
            string str = (string)value;
            byte[] byteTmp = System.Text.Encoding.UTF8.GetBytes(str);
            writer.Write(byteTmp.Length);
            writer.Write(byteTmp);
        }
        else if (type == typeof(ushort))
        {
            writer.Write((ushort)value);
        }
        else if (type == typeof(long))
        {
            writer.Write((long)value);
        }
        else if (type == typeof(uint))
        {
            writer.Write((uint)value);
        }
        else if (type == typeof(byte))
        {
            writer.Write((byte)value);
        }
        else if (type == typeof(bool))
        {
            writer.Write((bool)value);
        }
        else if (type == typeof(float))
        {
            writer.Write((float)value);
        }
    }
}
