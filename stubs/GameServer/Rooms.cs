// Stand-in for the game server's rooms: score rooms bought with diamonds (round costs from the data
// file), gold rooms by rate, join/leave, records, dismissal and dismiss votes, re-entry, chat relay.
using System;
using System.Collections.Generic;
using System.Linq;
using GameNetwork;

namespace GameServer
{
    class Seat
    {
        public Role Role;
        public bool Ready;
        public int Score;
    }

    class Room
    {
        public Room_Basic_Info Info;
        public Seat[] Seats;
        public uint Cost;
        public ushort CurGame = 1;
        public bool Started, Closed;
        public Round Round;
        public byte[] Votes;
        public uint VoteBy;
        public int VoteSeq;

        public uint Code
        {
            get { return Info.RoomCode; }
        }
    }

    public partial class Server
    {
        readonly Dictionary<uint, Room> rooms = new Dictionary<uint, Room>();

        Room NewRoom(Room_Basic_Info info)
        {
            do
            {
                info.RoomCode = (uint)rng.Next(100000, 1000000);
            }
            while (rooms.ContainsKey(info.RoomCode));
            Room room = new Room { Info = info, Seats = new Seat[info.PlayerNum] };
            rooms[info.RoomCode] = room;
            return room;
        }

        /// <summary>The data file's times for the room's game type.</summary>
        GeneralData Timing(Room room)
        {
            return data.GeneralDatas.Find(d => d.GameType == room.Info.GameType);
        }

        /// <summary>An open room by code, or null.</summary>
        Room Find(uint code)
        {
            Room room;
            return rooms.TryGetValue(code, out room) && !room.Closed ? room : null;
        }

        static int SeatOf(Room room, Role r)
        {
            return Array.FindIndex(room.Seats, s => s != null && s.Role == r);
        }

        int Sit(Room room, Role r)
        {
            int pos = Array.IndexOf(room.Seats, null);
            room.Seats[pos] = new Seat { Role = r };
            r.Room = room;
            return pos;
        }

        Room_Player_Info PlayerOf(Room room, int pos)
        {
            Seat s = room.Seats[pos];
            return new Room_Player_Info
            {
                RoleID = s.Role.Id,
                NickName = s.Role.Nick,
                HeadURL = s.Role.HeadUrl,
                Gender = s.Role.Gender,
                IpAddr = s.Role.Ip,
                Money = s.Role.Money,
                Score = s.Score,
                IsReady = s.Ready,
                IsOnline = s.Role.Conn != null,
                GamePosition = (byte)pos,
            };
        }

        void SendRoom(Room room, Message m, Role except = null)
        {
            foreach (Seat s in room.Seats)
            {
                if (s != null && s.Role != except)
                {
                    Send(s.Role, m);
                }
            }
        }

        /// <summary>4011 room info, then 4012 the seated players.</summary>
        void SendRoomState(Role r, Room room)
        {
            Send(r, new S2C_Send_Room_Info { CurGameNum = room.CurGame, RoomInfo = room.Info });
            S2C_Send_Room_Players players = new S2C_Send_Room_Players();
            for (int i = 0; i < room.Seats.Length; i++)
            {
                if (room.Seats[i] != null)
                {
                    players.PlayersInfo.Add(PlayerOf(room, i));
                }
            }
            Send(r, players);
        }

        /// <summary>A new player's seat goes to the others already in the room.</summary>
        void SeatJoined(Room room, Role r)
        {
            SendRoomState(r, room);
            SendRoom(room, new S2C_Notify_Player_Join { PlayerInfo = PlayerOf(room, SeatOf(room, r)) }, r);
        }

        void CloseRoom(Room room)
        {
            room.Closed = true;
            room.Round = null;
            room.Votes = null;
            foreach (Seat s in room.Seats)
            {
                if (s != null)
                {
                    s.Role.Room = null;
                }
            }
        }

        void CreateRoom(Role r, Room_Basic_Info req)
        {
            RedThreeCost cost = data.RedThreeCosts.Find(c => c.GameNum == req.GameNum);
            Room_Create_Result result = Room_Create_Result.Room_Create_Result_Success;
            if (r.Room != null && !req.IsCreateForOthers)
            {
                result = Room_Create_Result.Room_Create_Result_Fail_In_Other_Room;
            }
            else if (cost == null)
            {
                result = Room_Create_Result.Room_Create_Result_Fail_Data_Server;
            }
            else if (r.Diamond < cost.DiamondCost)
            {
                result = Room_Create_Result.Room_Create_Result_Fail_Role_Diamond;
            }
            if (result == Room_Create_Result.Room_Create_Result_Success)
            {
                r.Diamond -= cost.DiamondCost;
                Refresh(r, Single_Role_Data_Type.Single_Type_Diamond);
                Room room = NewRoom(new Room_Basic_Info
                {
                    CreateRoleID = r.Id,
                    IsCreateForOthers = req.IsCreateForOthers,
                    GameType = req.GameType,
                    IsScore = true,
                    PlayerNum = req.PlayerNum,
                    GameNum = req.GameNum,
                    ShowOtherHandCardNum = req.ShowOtherHandCardNum,
                    IsBombDouble = req.IsBombDouble,
                });
                room.Cost = cost.DiamondCost;
                if (req.IsCreateForOthers)
                {
                    Send(r, new S2C_Send_Room_Info { CurGameNum = room.CurGame, RoomInfo = room.Info });
                }
                else
                {
                    Sit(room, r);
                    SendRoomState(r, room);
                }
            }
            Send(r, new S2C_Response_Create_Room { Result = (uint)result });
        }

        void JoinRoom(Role r, uint code)
        {
            Room room = Find(code);
            Join_Room_Result result = Join_Room_Result.Join_Room_Result_Success;
            if (room == null)
            {
                result = Join_Room_Result.Join_Room_Result_Fail_Not_Exist;
            }
            else if (r.Room == room)
            {
                result = Join_Room_Result.Join_Room_Result_Fail_Have_In;
            }
            else if (r.Room != null)
            {
                result = Join_Room_Result.Join_Room_Result_Fail_In_Other_Room;
            }
            else if (Array.IndexOf(room.Seats, null) < 0)
            {
                result = Join_Room_Result.Join_Room_Result_Fail_Full;
            }
            if (result != Join_Room_Result.Join_Room_Result_Success)
            {
                Send(r, new S2C_Response_Join_Room { Result = (uint)result });
                return;
            }
            int pos = Sit(room, r);
            Send(r, new S2C_Response_Join_Room { GamePosition = (byte)pos });
            SeatJoined(room, r);
        }

        void JoinGoldRoom(Role r, C2S_Request_Join_Gold_Room m)
        {
            GeneralData g = data.GeneralDatas.Find(d => d.GameType == m.GameType);
            uint[][] levels = { new[] { g.Rate1, g.Condition1, g.State1 }, new[] { g.Rate2, g.Condition2, g.State2 }, new[] { g.Rate3, g.Condition3, g.State3 } };
            uint[] level = levels.FirstOrDefault(l => l[0] == m.Rate && l[2] == 0);
            Join_Gold_Room_Result result = Join_Gold_Room_Result.Join_Gold_Room_Result_Success;
            if (r.Room != null)
            {
                result = Join_Gold_Room_Result.Join_Gold_Room_Result_Fail_In_Other_Room;
            }
            else if (level == null)
            {
                result = Join_Gold_Room_Result.Join_Gold_Room_Result_Fail_Server_Room_Max;
            }
            else if (r.Money < level[1])
            {
                result = Join_Gold_Room_Result.Join_Gold_Room_Result_Fail_Money_Not_Enough;
            }
            if (result != Join_Gold_Room_Result.Join_Gold_Room_Result_Success)
            {
                Send(r, new S2C_Response_Join_Gold_Room { Result = (byte)result });
                return;
            }
            Room room = rooms.Values.FirstOrDefault(x => !x.Closed && !x.Info.IsScore && x.Info.GameType == m.GameType
                && x.Info.Rate == m.Rate && x.Round == null && Array.IndexOf(x.Seats, null) >= 0);
            if (room == null)
            {
                room = NewRoom(new Room_Basic_Info { GameType = m.GameType, Rate = m.Rate, PlayerNum = 5, ShowOtherHandCardNum = true });
            }
            int pos = Sit(room, r);
            Send(r, new S2C_Response_Join_Gold_Room { GamePosition = (byte)pos });
            SeatJoined(room, r);
        }

        void LeaveRoom(Role r, C2S_Request_Leave_Room m)
        {
            Room room = Find(m.RoomCode);
            Leave_Room_Result result = Leave_Room_Result.Leave_Room_Result_Success;
            if (room == null)
            {
                result = Leave_Room_Result.Leave_Room_Result_Fail_Room_Not_Exist;
            }
            else if (r.Room != room)
            {
                result = Leave_Room_Result.Leave_Room_Result_Fail_Player_Not_In_Room;
            }
            else if (room.Round != null || room.Info.IsScore && room.Started)
            {
                result = Leave_Room_Result.Leave_Room_Result_Fail_Game_Started;
            }
            Send(r, new S2C_Response_Leave_Room { Result = (uint)result });
            if (result != Leave_Room_Result.Leave_Room_Result_Success)
            {
                return;
            }
            room.Seats[SeatOf(room, r)] = null;
            r.Room = null;
            SendRoom(room, new S2C_Notify_Player_Leave_Room { RoomCode = room.Code, RoleID = r.Id, Reason = m.Reason });
            if (!room.Info.IsScore && room.Seats.All(s => s == null))
            {
                room.Closed = true;
            }
        }

        void Records(Role r)
        {
            S2C_Response_Create_Room_Record reply = new S2C_Response_Create_Room_Record();
            foreach (Room room in rooms.Values)
            {
                if (room.Info.IsScore && room.Info.CreateRoleID == r.Id)
                {
                    Room_Record_State state = room.Closed ? Room_Record_State.Room_Record_State_Dismissed
                        : room.Started ? Room_Record_State.Room_Record_State_Gaming : Room_Record_State.Room_Record_State_None;
                    reply.CreateRoomRecords.Add(new Room_Record_Info { BaseInfo = room.Info, RoomState = (byte)state });
                }
            }
            Send(r, reply);
        }

        void DismissRoom(Role r, uint code)
        {
            Room room = Find(code);
            Room_Dismiss_Result result;
            if (room == null)
            {
                result = Room_Dismiss_Result.Room_Dismiss_Result_Closed;
            }
            else if (!room.Started)
            {
                result = room.Info.IsScore && room.Info.CreateRoleID == r.Id
                    ? Room_Dismiss_Result.Room_Dismiss_Result_Success_Back_Diamond : Room_Dismiss_Result.Room_Dismiss_Result_Role_Not_Same;
            }
            else
            {
                result = r.Room == room ? Room_Dismiss_Result.Room_Dismiss_Result_Success_Without_Diamond : Room_Dismiss_Result.Room_Dismiss_Result_Using;
            }
            Send(r, new S2C_Response_Dismiss_Room { Result = (uint)result });
            if (result == Room_Dismiss_Result.Room_Dismiss_Result_Success_Back_Diamond)
            {
                r.Diamond += room.Cost;
                Refresh(r, Single_Role_Data_Type.Single_Type_Diamond);
                SendRoom(room, new S2C_Notify_Dismiss_Room { RoomCode = room.Code });
                CloseRoom(room);
            }
            else if (result == Room_Dismiss_Result.Room_Dismiss_Result_Success_Without_Diamond)
            {
                if (room.Votes == null)
                {
                    StartVote(room, r);
                }
                Vote(room, SeatOf(room, r), Room_Dismiss_Vote_State.Room_Dismiss_Vote_State_Agree);
            }
        }

        /// <summary>A dismiss vote during a game: offline players agree; unvoted seats agree at the vote time.</summary>
        void StartVote(Room room, Role r)
        {
            room.Votes = new byte[room.Seats.Length];
            room.VoteBy = r.Id;
            int seq = ++room.VoteSeq;
            for (int i = 0; i < room.Seats.Length; i++)
            {
                if (room.Seats[i] != null && room.Seats[i].Role.Conn == null)
                {
                    room.Votes[i] = (byte)Room_Dismiss_Vote_State.Room_Dismiss_Vote_State_Agree;
                }
            }
            Later(Timing(room).DismissVoteTime, () =>
            {
                if (room.Votes != null && room.VoteSeq == seq)
                {
                    for (int i = 0; i < room.Votes.Length; i++)
                    {
                        if (room.Votes[i] == (byte)Room_Dismiss_Vote_State.Room_Dismiss_Vote_State_None)
                        {
                            room.Votes[i] = (byte)Room_Dismiss_Vote_State.Room_Dismiss_Vote_State_Agree;
                        }
                    }
                    Vote(room, -1, Room_Dismiss_Vote_State.Room_Dismiss_Vote_State_Agree);
                }
            });
        }

        void VoteResult(Role r, C2S_Dismiss_Room_Vote_Result m)
        {
            Room room = Find(m.RoomCode);
            if (room != null && r.Room == room && room.Votes != null)
            {
                Vote(room, SeatOf(room, r), (Room_Dismiss_Vote_State)m.Result);
            }
        }

        /// <summary>Records a vote (pos -1: none), sends the votes (4055) and, when decided, the result (4057).</summary>
        void Vote(Room room, int pos, Room_Dismiss_Vote_State vote)
        {
            if (pos >= 0)
            {
                room.Votes[pos] = (byte)vote;
            }
            S2C_Send_Dismiss_Room_Vote state = new S2C_Send_Dismiss_Room_Vote { RoleID = room.VoteBy };
            for (int i = 0; i < room.Seats.Length; i++)
            {
                if (room.Seats[i] != null)
                {
                    state.VoteState.Add(new RoomRoleDismissVote { RoleID = room.Seats[i].Role.Id, Result = room.Votes[i] });
                }
            }
            SendRoom(room, state);
            bool denied = room.Votes.Contains((byte)Room_Dismiss_Vote_State.Room_Dismiss_Vote_State_Deny);
            bool agreed = state.VoteState.All(v => v.Result == (byte)Room_Dismiss_Vote_State.Room_Dismiss_Vote_State_Agree);
            if (denied || agreed)
            {
                room.Votes = null;
                SendRoom(room, new S2C_Dismiss_Room_Vote_Fanal_Result { Dismiss = agreed });
                if (agreed)
                {
                    CloseRoom(room);
                }
            }
        }

        void ReInRoom(Role r, uint code)
        {
            Room room = Find(code);
            Re_In_Room_Result result = room == null ? Re_In_Room_Result.Re_In_Room_Result_Fail_Room_Not_Exist
                : r.Room != room ? Re_In_Room_Result.Re_In_Room_Result_Fail_Player_Not_In : Re_In_Room_Result.Re_In_Room_Result_Success;
            Send(r, new S2C_Response_Re_In_Room { Result = (byte)result });
            if (result == Re_In_Room_Result.Re_In_Room_Result_Success)
            {
                SendRoomState(r, room);
            }
        }

        void Chat(Role r, C2S_Request_Chat m)
        {
            if (r.Room == null || r.Room.Code != m.RoomCode)
            {
                return;
            }
            SendRoom(r.Room, new S2C_Notify_Chat
            {
                RoleID = r.Id,
                ChatType = m.ChatType,
                ChatID = m.ChatID,
                TextContent = m.TextContent,
                BufferSize = m.BufferSize,
                VoiceContent = m.VoiceContent,
            });
        }
    }
}
