// Stand-in for the game server's accounts: roles by (site, uuid), login and account creation, role
// info pushes, money/diamond refreshes and the activity (gift) claims read from the data file.
using System;
using System.Collections.Generic;
using GameNetwork;

namespace GameServer
{
    class Role
    {
        public uint Id;
        public string Password, Nick, HeadUrl, Ip = string.Empty;
        public byte Gender;
        public uint Money, Diamond;
        public Conn Conn;
        public Room Room;
        public HashSet<string> Claims = new HashSet<string>();
    }

    public partial class Server
    {
        readonly Dictionary<string, Role> accounts = new Dictionary<string, Role>();
        readonly Dictionary<uint, Role> roles = new Dictionary<uint, Role>();
        uint lastRoleId = 10000;

        void Login(Conn c, C2S_Request_Login m)
        {
            Role r;
            Login_Error_Info result = Login_Error_Info.E_Login_Success;
            if (!accounts.TryGetValue(m.Site + "/" + m.SiteChannelUuid, out r))
            {
                result = m.Site == "wechat" ? Login_Error_Info.E_Login_Accout_Error : Login_Error_Info.E_Login_Accout_Error_Need_Create_Manual;
            }
            else if (r.Password != m.Password)
            {
                result = Login_Error_Info.E_Login_Password_Error;
            }
            Send(c, new S2C_Response_Login { Result = (byte)result, RoldID = r == null ? (byte)0 : (byte)r.Id });
            if (result == Login_Error_Info.E_Login_Success)
            {
                Enter(c, r);
            }
        }

        void CreateAccount(Conn c, C2S_Request_Create_Account m)
        {
            string key = m.Site + "/" + m.SiteChannelUuid;
            if (accounts.ContainsKey(key))
            {
                Send(c, new S2C_Response_Create_Account { Result = (byte)eCreate_Accout_Error.eCreateAccout_Has_Exist });
                return;
            }
            Role r = new Role
            {
                Id = ++lastRoleId,
                Password = m.Password,
                Nick = m.NickName,
                HeadUrl = m.HeadUrl,
                Gender = m.Gender,
                Money = StartGold,
                Diamond = StartDiamonds,
            };
            accounts[key] = r;
            roles[r.Id] = r;
            Send(c, new S2C_Response_Create_Account { Result = (byte)eCreate_Accout_Error.eCreateAccoutSuccess });
            Enter(c, r);
        }

        /// <summary>Binds a logged-in role to the connection; a seated role comes back online.</summary>
        void Enter(Conn c, Role r)
        {
            if (c.Role != r)
            {
                Detach(c);
            }
            if (r.Conn != null && r.Conn != c)
            {
                r.Conn.Role = null;
                r.Conn.Sock.Close();
                r.Conn = null;
            }
            bool back = r.Conn == null && r.Room != null;
            c.Role = r;
            r.Conn = c;
            r.Ip = c.Ip;
            Send(c, new S2C_Response_Role_Base_Info
            {
                BasicInfo = new Role_Basic_Client_Info
                {
                    RoleID = r.Id,
                    NickName = r.Nick,
                    Gender = r.Gender,
                    HeadUrl = r.HeadUrl,
                    Level = 1,
                    Diamond = r.Diamond,
                    Money = r.Money,
                    InRoomCode = r.Room == null ? 0 : r.Room.Code,
                },
            });
            Send(c, new S2C_Response_Role_Last());
            if (back)
            {
                SendRoom(r.Room, new S2C_Notify_Player_Online { RoleID = r.Id }, r);
            }
        }

        /// <summary>The connection's role goes offline (closed socket or another login on it).</summary>
        void Detach(Conn c)
        {
            Role r = c.Role;
            if (r == null)
            {
                return;
            }
            c.Role = null;
            r.Conn = null;
            Room room = r.Room;
            if (room != null)
            {
                SendRoom(room, new S2C_Notify_Player_Offline { RoleID = r.Id });
                if (room.Votes != null)
                {
                    Vote(room, SeatOf(room, r), Room_Dismiss_Vote_State.Room_Dismiss_Vote_State_Agree);
                }
                if (room.Round != null)
                {
                    ActForPlayer(room);
                }
            }
        }

        void Refresh(Role r, Single_Role_Data_Type type)
        {
            uint value = type == Single_Role_Data_Type.Single_Type_Money ? r.Money : r.Diamond;
            Send(r, new S2C_Refresh_Single_Role_Data { DataType = (byte)type, Value = value });
        }

        void Activity(Role r, C2S_Request_Activity m)
        {
            Activity gift = data.Activitys.Find(a => a.ActivityType == m.ActivityType);
            ActivityRequestResult result = ActivityRequestResult.ActivityRequestResult_Success;
            if (gift == null)
            {
                result = ActivityRequestResult.ActivityRequestResult_Type_Error;
            }
            else if (!r.Claims.Add(m.ActivityType + " " + DateTime.Today.ToString("yyyy-MM-dd")))
            {
                result = ActivityRequestResult.ActivityRequestResult_Fail_Twice;
            }
            Send(r, new S2C_Response_Activity { Result = (byte)result });
            if (result != ActivityRequestResult.ActivityRequestResult_Success)
            {
                return;
            }
            if ((PropType)gift.GiftType == PropType.PropType_Money)
            {
                r.Money += gift.GiftNum;
                Refresh(r, Single_Role_Data_Type.Single_Type_Money);
            }
            else
            {
                r.Diamond += gift.GiftNum;
                Refresh(r, Single_Role_Data_Type.Single_Type_Diamond);
            }
        }
    }
}
