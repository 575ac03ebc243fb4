// Stand-in for the game's server: TCP 127.0.0.1:7233 with the client's own framing (12-byte header,
// then fields in FieldOrder), every frame written and read with the project's message classes.
// State is in memory only; the rules live in Accounts.cs, Rooms.cs and Round.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using GameNetwork;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>Cards dealt to each player; 0 deals the whole deck.</summary>
        public int HandSize;
        /// <summary>The state answered to C2S_REQUEST_SERVER_STATE.</summary>
        public ServerState State = ServerState.ServerState_Normal;
        public uint StartGold = 3000;
        public uint StartDiamonds = 10;

        readonly object gate = new object();
        readonly List<Conn> conns = new List<Conn>();
        readonly Random rng = new Random();
        SerializingData data;
        TcpListener listener;
        WebStandIns web;
        bool running;

        public void Start()
        {
            LoadData();
            listener = new TcpListener(IPAddress.Loopback, 7233);
            listener.Start();
            web = new WebStandIns();
            web.Start();
            running = true;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            lock (gate)
            {
                running = false;
                listener.Stop();
                web.Stop();
                foreach (Conn c in conns.ToArray())
                {
                    c.Sock.Close();
                }
            }
        }

        void LoadData()
        {
            string path = Path.Combine(UnityEngine.Application.streamingAssetsPath, "byteInfo.byte");
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("the data file the server reads is missing", path);
            }
            data = new SerializingData();
            using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
            {
                StreamRead.ReadFromStream(reader, typeof(SerializingData), data);
            }
        }

        void Accept()
        {
            while (true)
            {
                Socket sock;
                try
                {
                    sock = listener.AcceptSocket();
                }
                catch (Exception)
                {
                    return;
                }
                Conn c = new Conn { Sock = sock, Ip = ((IPEndPoint)sock.RemoteEndPoint).Address.ToString() };
                lock (gate)
                {
                    conns.Add(c);
                }
                new Thread(() => Receive(c)) { IsBackground = true }.Start();
            }
        }

        void Receive(Conn c)
        {
            try
            {
                byte[] head = new byte[12];
                while (ReadAll(c.Sock, head, 0, 12))
                {
                    Message header = new Message();
                    header.ReadFromStream(new MemoryStream(head), 0);
                    byte[] frame = new byte[header.msgLen];
                    Array.Copy(head, frame, 12);
                    if (!ReadAll(c.Sock, frame, 12, frame.Length - 12))
                    {
                        break;
                    }
                    // The client's rule: the Msg_ID name without "_ID", under GameNetwork, any case.
                    string name = "GameNetwork." + ((Msg_ID)header.msgID).ToString().Replace("_ID", string.Empty);
                    Type type = typeof(Message).Assembly.GetType(name, false, true);
                    if (type == null)
                    {
                        Console.WriteLine("unknown message " + header.msgID);
                        continue;
                    }
                    Message msg = (Message)Activator.CreateInstance(type);
                    // StreamRead fills a nested record in place, so one a request leaves null is created first.
                    foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                    {
                        if (f.GetValue(msg) == null && f.FieldType != typeof(string))
                        {
                            f.SetValue(msg, Activator.CreateInstance(f.FieldType));
                        }
                    }
                    msg.ReadFromStream(new MemoryStream(frame), 0);
                    lock (gate)
                    {
                        if (msg.msgID != (uint)Msg_ID.C2S_HEARTBEAT_ID)
                        {
                            Console.WriteLine((c.Role == null ? "-" : c.Role.Id.ToString()) + " <- " + (Msg_ID)msg.msgID);
                        }
                        try
                        {
                            Handle(c, msg);
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            lock (gate)
            {
                c.Sock.Close();
                conns.Remove(c);
                Detach(c);
            }
        }

        static bool ReadAll(Socket sock, byte[] buf, int offset, int count)
        {
            while (count > 0)
            {
                int n = sock.Receive(buf, offset, count, SocketFlags.None);
                if (n <= 0)
                {
                    return false;
                }
                offset += n;
                count -= n;
            }
            return true;
        }

        void Handle(Conn c, Message m)
        {
            switch ((Msg_ID)m.msgID)
            {
                case Msg_ID.C2S_HEARTBEAT_ID:
                    Send(c, new S2C_Heartbeat { TimeStamp = ((C2S_Heartbeat)m).TimeStamp });
                    return;
                case Msg_ID.C2S_REQUEST_SERVER_STATE_ID:
                    Send(c, new S2C_Response_Server_State { Result = (byte)State });
                    return;
                case Msg_ID.C2S_REQUEST_LOGIN_ID:
                    Login(c, (C2S_Request_Login)m);
                    return;
                case Msg_ID.C2S_REQUEST_CREATE_ACCOUNT_ID:
                    CreateAccount(c, (C2S_Request_Create_Account)m);
                    return;
            }
            Role r = c.Role;
            if (r == null)
            {
                return;
            }
            switch ((Msg_ID)m.msgID)
            {
                case Msg_ID.C2S_REQUEST_ACTIVITY_ID:
                    Activity(r, (C2S_Request_Activity)m);
                    break;
                case Msg_ID.C2S_REQUEST_CREATE_ROOM_ID:
                    CreateRoom(r, ((C2S_Request_Create_Room)m).BasicInfo);
                    break;
                case Msg_ID.C2S_REQUEST_JOIN_ROOM_ID:
                    JoinRoom(r, ((C2S_Request_Join_Room)m).RoomCode);
                    break;
                case Msg_ID.C2S_REQUEST_JOIN_GOLD_ROOM_ID:
                    JoinGoldRoom(r, (C2S_Request_Join_Gold_Room)m);
                    break;
                case Msg_ID.C2S_REQUEST_LEAVE_ROOM_ID:
                    LeaveRoom(r, (C2S_Request_Leave_Room)m);
                    break;
                case Msg_ID.C2S_REQUEST_CREATE_ROOM_RECORD_ID:
                    Records(r);
                    break;
                case Msg_ID.C2S_REQUEST_DISMISS_ROOM_ID:
                    DismissRoom(r, ((C2S_Request_Dismiss_Room)m).RoomCode);
                    break;
                case Msg_ID.C2S_DISMISS_ROOM_VOTE_RESULT_ID:
                    VoteResult(r, (C2S_Dismiss_Room_Vote_Result)m);
                    break;
                case Msg_ID.C2S_REQUEST_RE_IN_ROOM_ID:
                    ReInRoom(r, ((C2S_Request_Re_In_Room)m).RoomCode);
                    break;
                case Msg_ID.C2S_REQUEST_RE_IN_GAME_ID:
                    ReInGame(r, ((C2S_Request_Re_In_Game)m).RoomCode);
                    break;
                case Msg_ID.C2S_REQUEST_CHAT_ID:
                    Chat(r, (C2S_Request_Chat)m);
                    break;
                case Msg_ID.C2S_REQUEST_GAME_READY_ID:
                    Ready(r, ((C2S_Request_Game_Ready)m).RoomCode);
                    break;
                case Msg_ID.C2S_REQUEST_ROOM_GAME_START_ID:
                    StartGame(r, ((C2S_Request_Room_Game_Start)m).RoomCode);
                    break;
                case Msg_ID.C2S_REQUEST_PLAYER_RERAISE_ID:
                    Reraise(r, (C2S_Request_Player_Reraise)m);
                    break;
                case Msg_ID.C2S_REQUEST_PLAY_CARD_ID:
                    PlayCard(r, (C2S_Request_Play_Card)m);
                    break;
                case Msg_ID.C2S_REQUEST_SURRENDER_ID:
                    Surrender(r, ((C2S_Request_Surrender)m).RoomCode);
                    break;
            }
        }

        void Send(Conn c, Message m)
        {
            MemoryStream ms = new MemoryStream();
            m.WriteToStream(ms);
            try
            {
                c.Sock.Send(ms.ToArray());
            }
            catch (Exception)
            {
                c.Sock.Close();
            }
        }

        void Send(Role r, Message m)
        {
            if (r.Conn != null)
            {
                Send(r.Conn, m);
            }
        }

        /// <summary>Runs an action on the server's lock after a delay (offline players, vote time-outs).</summary>
        void Later(double seconds, Action action)
        {
            Task.Delay(TimeSpan.FromSeconds(seconds)).ContinueWith(t =>
            {
                lock (gate)
                {
                    if (running)
                    {
                        action();
                    }
                }
            });
        }

        public void Announce(string text)
        {
            lock (gate)
            {
                foreach (Conn c in conns)
                {
                    if (c.Role != null)
                    {
                        Send(c, new S2C_Announcement { Content = text });
                    }
                }
            }
        }

        /// <summary>Sends SYSTEM_CLOSE_LINK and closes the role's socket; false when it is not online.</summary>
        public bool Kick(uint roleId)
        {
            return Close(roleId, true);
        }

        /// <summary>Closes the role's socket with no message, so the client reconnects.</summary>
        public bool Drop(uint roleId)
        {
            return Close(roleId, false);
        }

        bool Close(uint roleId, bool tell)
        {
            lock (gate)
            {
                Role r;
                if (!roles.TryGetValue(roleId, out r) || r.Conn == null)
                {
                    return false;
                }
                if (tell)
                {
                    Send(r.Conn, new System_Close_Link());
                }
                r.Conn.Sock.Shutdown(SocketShutdown.Both);
                r.Conn.Sock.Close();
                return true;
            }
        }
    }

    class Conn
    {
        public Socket Sock;
        public string Ip;
        public Role Role;
    }
}
