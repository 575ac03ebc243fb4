/*
 * Holds the signed-in player's data and the current room's state in static objects that server
 * messages fill. Init registers handlers with Network.Instance for role messages and, through
 * RoomPlayerDataMng.InitRoomEvent, for room messages. Each handler casts the incoming Message to
 * its concrete type and updates fields in place. The static properties read or write through the
 * single playerInfo instance, so callers see whatever the last handled message left there. Seats
 * are held in an array indexed by game position, which is created anew when room info arrives;
 * remaining card counts are kept separately, keyed by role ID.
 */
using System.Collections.Generic;
using UnityEngine;
using GameNetwork;


/// <summary>
/// 全局玩家数据
/// </summary>
public class PlayerInfo 
{
    /// <summary>
    /// The single instance behind every static property of this class.
    /// </summary>
    public static PlayerInfo playerInfo = new PlayerInfo();
    /// <summary>
    /// Room state for the current game; its handlers are registered by Init.
    /// </summary>
    public static RoomPlayerDataMng roomData = new RoomPlayerDataMng();
    Scene curScene;
    /// <summary>
    /// Replaced as a whole by UpdateRoleBaseInfo; money and diamond are then patched in place by
    /// UpdateRoleSingleData.
    /// </summary>
    Role_Basic_Client_Info data = new Role_Basic_Client_Info();
    string myHeadIconUrl;

    /// <summary>
    /// Reads HeadUrl from the server data; the myHeadIconUrl field is not used here.
    /// </summary>
    public static string MyHeadIconUrl
    {
        get
        {
            return playerInfo.data.HeadUrl;
        }

    }
    public static uint RoleID
    {
        get
        {
            return playerInfo.data.RoleID;
        }
    }
    public static string NickName
    {
        get
        {
            return playerInfo.data.NickName;
        }
    }
    public static uint Diamond
    {
        get
        {
            return playerInfo.data.Diamond;
        }
    }
    public static uint Money
    {
        get
        {
            return playerInfo.data.Money;
        }
    }
    public static byte Gender
    {
        get
        {
            return playerInfo.data.Gender;
        }
    }

    /// <summary>
    /// The setter writes into the current data object, so the next base-info message replaces the
    /// value.
    /// </summary>
    public static uint InRoomCode
    {
        get
        {
            return playerInfo.data.InRoomCode;
        }

        set
        {
            playerInfo.data.InRoomCode = value;
        }
    }

    public static Scene CurScene
    {
        get
        {
            return playerInfo.curScene;
        }
        set
        {
            playerInfo.curScene = value;
        }
    }

    public static string UUID
    {
        get
        {
            return playerInfo.uuid;
        }
        set
        {
            playerInfo.uuid = value;
        }
    }

    public static string Password
    {
        get
        {
            return playerInfo.password;
        }
        set
        {
            playerInfo.password = value;
        }
    }

    public static string LoginPlatform
    {
        get
        {
            return playerInfo.loginPlatform;
        }
        set
        {
            playerInfo.loginPlatform = value;
        }
    }

    public static bool PlayerOnline
    {
        get
        {
            return playerInfo.playerOnline;
        }
        set
        {
            playerInfo.playerOnline = value;
        }
    }

    string uuid = string.Empty;
    string password = string.Empty;
    string loginPlatform = string.Empty;

    /// <summary>
    /// Starts true and is set true again whenever base role info arrives.
    /// </summary>
    bool playerOnline = true;

    /// <summary>
    /// Must run before the server sends role or room messages, or those messages reach no handler
    /// here.
    /// </summary>
    public void Init()
    {
        Network.Instance.RegistNotifyUpdateDataCallback(Msg_ID.S2C_RESPONSE_ROLE_BASE_INFO_ID, UpdateRoleBaseInfo);
        Network.Instance.RegistNotifyUpdateDataCallback(Msg_ID.S2C_REFRESH_SINGLE_ROLE_DATA_ID, UpdateRoleSingleData);
        roomData.InitRoomEvent();
    }

    void UpdateRoleBaseInfo(Message message)
    {
        playerOnline = true;
        // The basic info object is kept as received, so all the static getters reflect this
        // message until the next one.
        data = (message as S2C_Response_Role_Base_Info).BasicInfo;
    }

    void UpdateRoleSingleData(Message message)
    {
        S2C_Refresh_Single_Role_Data data = message as S2C_Refresh_Single_Role_Data;

        // Only money and diamond updates are applied; any other data type leaves the data
        // unchanged.
        switch((Single_Role_Data_Type)data.DataType)
        {
            case Single_Role_Data_Type.Single_Type_Money:
                this.data.Money = data.Value;
                break;
            case Single_Role_Data_Type.Single_Type_Diamond:
                this.data.Diamond = data.Value;
                break;
        }
    }

    /// <summary>
    /// Room state built from server notifications. UpdateRoomData sizes the seat array, the player
    /// messages fill seats by GamePosition, and game-end and card messages update counts. Because
    /// every seat handler indexes roomPlayerInfo, room info has to arrive before player data.
    /// </summary>
    public class RoomPlayerDataMng
    {
        Room_Basic_Info room = new Room_Basic_Info();
        List<byte> handCards = new List<byte>();
        /// <summary>
        /// Null until the first room info message; after that it has one slot per seat, with null
        /// meaning an empty seat.
        /// </summary>
        Room_Player_Info[] roomPlayerInfo;
        /// <summary>
        /// Remaining card count per role ID, filled when hand cards are dealt.
        /// </summary>
        Dictionary<uint, byte> roomPlayerHandCardNum = new Dictionary<uint, byte>();
        byte myGamePosition;
        /// <summary>
        /// Count of bombs played in the current game. It is reset by ClearRoomData and set from
        /// relogin info.
        /// </summary>
        byte bombNum = 0;
        ushort curGameNum;

        public uint RoomCode
        {
            get
            {
                return room.RoomCode;
            }
        }
        public byte GameType
        {
            get
            {
                return room.GameType;
            }
        }
        public ushort GameNum
        {
            get
            {
                return room.GameNum;
            }
        }

        public byte PlayerNum
        {
            get
            {
                return room.PlayerNum;
            }
        }
        public uint CreateRoleID
        {
            get
            {
                return room.CreateRoleID;
            }
        }
        public bool IsCreateForOthers
        {
            get
            {
                return room.IsCreateForOthers;
            }
        }
        public bool ShowOtherHandCardNum
        {
            get
            {
                return room.ShowOtherHandCardNum;
            }
        }
        public bool IsScore
        {
            get
            {
                return room.IsScore;
            }
        }

        public uint Rate
        {
            get
            {
                return room.Rate;
            }
        }

        public bool IsBombDouble
        {
            get
            {
                return room.IsBombDouble;
            }
        }

        public byte BombNum
        {
            get
            {
                return bombNum;
            }
        }


        private void UpdateRoomData(Message msg)
        {
            S2C_Send_Room_Info data = msg as S2C_Send_Room_Info;

            // The room info object is kept as received, so the properties above read its values.
            room =data.RoomInfo;

            curGameNum = data.CurGameNum;

            // A new array drops every earlier seat, so player lists sent before this message are
            // lost.
            roomPlayerInfo = new Room_Player_Info[room.PlayerNum];


        }

        public List<byte> HandCards
        {
            get
            {
                return handCards;
            }
        }

        public byte MyGamePosition
        {
            get
            {
                return myGamePosition;
            }

            set
            {
                myGamePosition = value;
            }
        }
        public ushort CurGameNum
        {
            get
            {
                return curGameNum;
            }

            set
            {
                curGameNum = value;
            }
        }

        /// <summary>
        /// Each message ID is bound to one handler on this object; the two lambdas share
        /// PlayerOfflineNotify and pass whether the player came online.
        /// </summary>
        public void InitRoomEvent()
        {
            Network.Instance.RegistNotifyUpdateDataCallback(Msg_ID.S2C_SEND_ROOM_INFO_ID, UpdateRoomData);
            Network.Instance.RegistNotifyUpdateDataCallback(Msg_ID.S2C_SEND_ROOM_PLAYERS_ID, UpdateRoomOtherPlayerInfo);
            Network.Instance.RegistNotifyUpdateDataCallback(Msg_ID.S2C_SEND_RELOGIN_GAME_INFO_ID, ReLoginGameInfo);
            Network.Instance.RegistNotifyUpdateDataCallback(Msg_ID.S2C_NOTIFY_PLAYER_JOIN_ID, PlayerJoinNotify);
            Network.Instance.RegistNotifyUpdateDataCallback(Msg_ID.S2C_NOTIFY_PLAYER_LEAVE_ROOM_ID, PlayerLeaveNotify);
            Network.Instance.RegistNotifyUpdateDataCallback(Msg_ID.S2C_NOTIFY_PLAYER_OFFLINE_ID, var => PlayerOfflineNotify(var ,false));
            Network.Instance.RegistNotifyUpdateDataCallback(Msg_ID.S2C_NOTIFY_PLAYER_ONLINE_ID, var => PlayerOfflineNotify(var, true));
            Network.Instance.RegistNotifyUpdateDataCallback(Msg_ID.S2C_NOTIFY_PLAYER_ROOM_READY_ID, PlayerReadyNotify);
            Network.Instance.RegistNotifyUpdateDataCallback(Msg_ID.S2C_SEND_HAND_CARD_ID, PlayerHandCardNotify);
            Network.Instance.RegistNotifyUpdateDataCallback(Msg_ID.S2C_SEND_GAME_RESULT_ID, GameEndNotify);
            Network.Instance.RegistNotifyUpdateDataCallback(Msg_ID.S2C_NOTIFY_OTHER_PLAY_CARD_ID, OtherPlayerOutCardNotify);
            Network.Instance.RegistNotifyUpdateDataCallback(Msg_ID.S2C_NOTIFY_PLAYER_WITHOUT_HAND_CARD_ID, WithOutHandCardNotify);
        }

        /// <summary>
        /// Returns 0 for a role with no recorded count, the same as a player with no cards left.
        /// </summary>
        public byte GetCardRemainNumByRoleID(uint role_id)
        {
            if(roomPlayerHandCardNum.ContainsKey(role_id))
            {
                return roomPlayerHandCardNum[role_id];
            }

            return 0;
        }


        public Room_Player_Info[] GetCurAllPlayer()
        {
            return roomPlayerInfo;
        }

        /// <summary>
        /// The position must be below the array length, or the index throws; an empty seat returns
        /// null.
        /// </summary>
        public Room_Player_Info GetPlayerInfoByPos(byte pos)
        {
            return roomPlayerInfo[pos];
        }

        public Room_Player_Info GetMyRoomInfo()
        {
            // Uses the seat recorded when the player list containing this player's own role ID
            // arrived.
            return roomPlayerInfo[myGamePosition];
        }

        /// <summary>
        /// Skips empty seats, as the notify handlers do.
        /// </summary>
        public Room_Player_Info GetPlayerInfoByRoleID(uint role_id)
        {
            foreach(var playerInfo  in roomPlayerInfo)
            {
                if(playerInfo!=null&&playerInfo.RoleID==role_id)
                {
                    return playerInfo;
                }
            }

            return null;
        }

        /// <summary>
        /// Resets only the bomb count; seats, hand cards and card counts are kept.
        /// </summary>
        public void ClearRoomData()
        {
            bombNum = 0;
        }

        void ReLoginGameInfo(Message msg)
        {
            S2C_Send_Relogin_Game_Info data = msg as S2C_Send_Relogin_Game_Info;

            // Restores the bomb count for a game that is still running after a relogin.
            bombNum = data.BombNum;
        }

        void PlayerReadyNotify(Message msg)
        {
            S2C_Notify_Player_Room_Ready data = msg as S2C_Notify_Player_Room_Ready;

            // Marks every seat that holds the role ID, and skips empty seats.
            for(int i=0;i<roomPlayerInfo.Length;i++)
            {
                if(roomPlayerInfo[i]!=null&&roomPlayerInfo[i].RoleID==data.RoleID)
                {
                    roomPlayerInfo[i].IsReady = true;
                }
            }
        }

        void UpdateRoomOtherPlayerInfo(Message msg)
        {
            S2C_Send_Room_Players data = msg as S2C_Send_Room_Players;
            foreach (var P_info in data.PlayersInfo)
            {
                // Finding the local player's role ID in the list records which seat is this
                // player's.
                if(P_info.RoleID==PlayerInfo.RoleID)
                {
                    MyGamePosition = P_info.GamePosition;
                }
                // Each entry is stored at its own GamePosition and overwrites whatever was in that
                // seat.
                roomPlayerInfo[P_info.GamePosition] = P_info;
            }

        }

        void PlayerJoinNotify(Message msg)
        {
            S2C_Notify_Player_Join data = msg as S2C_Notify_Player_Join;
            // The joining player takes the seat given by GamePosition, replacing any entry there.
            roomPlayerInfo[data.PlayerInfo.GamePosition] = (data.PlayerInfo);
        }

        void PlayerLeaveNotify(Message msg)
        {
            S2C_Notify_Player_Leave_Room data = msg as S2C_Notify_Player_Leave_Room;

            // Clears the first seat with the role ID, leaving it null as an empty seat.
            for(int i=0;i<roomPlayerInfo.Length;i++)
            {
                if(roomPlayerInfo[i]!=null&&roomPlayerInfo[i].RoleID==data.RoleID)
                {
                    roomPlayerInfo[i] = null;
                    break;
                }
            }
        }

        void PlayerOfflineNotify(Message msg,bool online)
        {
            // Stays 0 only if neither branch sets it; both branches read RoleID from their message
            // type.
            uint roleID=0;
            if(online)
            {
               var data = msg as S2C_Notify_Player_Online;

                roleID = data.RoleID;
            }
            else
            {
                var data = msg as S2C_Notify_Player_Offline;

                roleID = data.RoleID;
            }

            // The first seat with the role ID gets the new online flag.
            for(int i=0;i<roomPlayerInfo.Length;i++)
            {
                if(roomPlayerInfo[i]!=null&&roomPlayerInfo[i].RoleID==roleID)
                {
                    roomPlayerInfo[i].IsOnline = online;
                    break;
                }
            }
        }

        void PlayerHandCardNotify(Message msg)
        {
            S2C_Send_Hand_Card data = msg as S2C_Send_Hand_Card;
            // The new hand replaces the old one completely.
            handCards.Clear();
            handCards.AddRange(data.HandCards);

            // The counts are listed by seat: entry i belongs to the player in seat i. For example,
            // counts [13, 12] set seat 0's role to 13 and seat 1's role to 12. Each seat up to the
            // list's length must be filled, because its RoleID is read.
            for (int i = 0; i < data.PlayerRemainCardNum.Count; i++)
            {
                roomPlayerHandCardNum[roomPlayerInfo[i].RoleID] = data.PlayerRemainCardNum[i];
            }
        }

        void OtherPlayerOutCardNotify(Message msg)
        {
            S2C_Notify_Other_Play_Card data = msg as S2C_Notify_Other_Play_Card;

            // Only roles given a count at deal time are updated; no new keys are added here.
            if (roomPlayerHandCardNum.ContainsKey(data.PlayCardInfo.RoleID))
            {
                roomPlayerHandCardNum[data.PlayCardInfo.RoleID] = data.RemainCardNum;
            }

            // Each play that RedThreeLogic.IsBombCards reports as a bomb adds one to the count
            // that BombNum exposes.
            if (RedThreeLogic.IsBombCards(data.PlayCardInfo.PlayCards))
            {
                bombNum++;
            }
        }

        void WithOutHandCardNotify(Message msg)
        {
            S2C_Notify_Player_Without_Hand_Card data = msg as S2C_Notify_Player_Without_Hand_Card;

            // A player whose cards are gone is set to 0, but only if the role already has a
            // recorded count.
            if (roomPlayerHandCardNum.ContainsKey(data.RoleID))
            {
                roomPlayerHandCardNum[data.RoleID] = 0;
            }
        }

        /// <summary>
        /// Applies each result to the seat with the same role ID, then clears every ready flag for
        /// the next game.
        /// </summary>
        void GameEndNotify(Message msg)
        {
            //刷新钱数
            S2C_Send_Game_Result data = msg as S2C_Send_Game_Result;

            foreach (var resultInfo in data.GameResult)
            {
                foreach (var roomInfo in roomPlayerInfo)
                {
                    // Every seat is compared, so each seat must hold a player when results arrive.
                    if (resultInfo.RoleID == roomInfo.RoleID)
                    {
                        // MoneyChange is signed and the sum stops at 0: a loss of 30 on 100 gives
                        // 70, and a loss of 130 on 100 gives 0.
                        roomInfo.Money =(uint)System.Math.Max(0, (long)roomInfo.Money + resultInfo.MoneyChange);

                        // After the change, Rate is taken off and the result stops at 0: with Rate
                        // 10, 70 becomes 60 and 8 becomes 0.
                        if (roomInfo.Money <= Rate)
                        roomInfo.Money = 0;
                        else
                        {
                            roomInfo.Money -= Rate;
                        }

                        roomInfo.Score += resultInfo.ScoreChange;
                        // Stops at the first matching seat, so each result applies to one player.
                        break;
                    }
                }
            }

            // Runs after all results are applied, so everyone must ready again before the next
            // game.
            ResetAllPlayerReadState();
        }

        void ResetAllPlayerReadState()
        {
            foreach(var roomInfo in roomPlayerInfo)
            {
                // Every seat is written, so an empty seat would have to hold a player here as
                // well.
                roomInfo.IsReady = false;
            }
        }

    }
}
