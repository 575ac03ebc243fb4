/*
 * Defines the game protocol's messages and the Message base class that sizes, writes and reads
 * them. Each subclass fixes msgID in its constructor and keeps its payload in private fields
 * numbered from FieldOrder 10, after the three public header fields numbered 0 to 2. WriteToStream
 * first calls UpdateMsgLen, which walks every instance field by reflection, recursing into nested
 * objects and List<T> elements, and stores the byte total in msgLen. StreamWriter and StreamRead
 * then move the fields to and from a MemoryStream. MsgID.Request_Response_Dic pairs each request
 * ID with its response ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GameNetwork
{
    /// <summary>
    /// UpdateMsgLen sets msgLen to 13: the three 4-byte header fields (12) plus the one-byte
    /// ActivityType.
    /// </summary>
    public class C2S_Request_Activity : Message
    {
        public C2S_Request_Activity()
        {
            // Each constructor fixes msgID. The request and response IDs shown in this file differ
            // by one: 9000/9001, 3600/3601, 3602/3603, 4046/4047 and 4058/4059.
            msgID = 9000;
        }

        [FieldOrder(10)]
        private byte activityType;
        public byte ActivityType
        {
            get { return this.activityType; }
            set { this.activityType = value; }
        }
    }
    /// <summary>
    /// Sizes to 13 bytes, the 12-byte header plus the one-byte Result.
    /// </summary>
    public class S2C_Response_Activity : Message
    {
        public S2C_Response_Activity()
        {
            msgID = 9001;
        }

        [FieldOrder(10)]
        private byte result;
        public byte Result
        {
            get { return this.result; }
            set { this.result = value; }
        }
    }
    /// <summary>
    /// With its 8-byte long TimeStamp this message sizes to 12 + 8 = 20 bytes.
    /// </summary>
    public class C2S_Heartbeat : Message
    {
        public C2S_Heartbeat()
        {
            msgID = 3600;
        }

        [FieldOrder(10)]
        private long timeStamp;
        public long TimeStamp
        {
            get { return this.timeStamp; }
            set { this.timeStamp = value; }
        }
    }
    /// <summary>
    /// Same field layout as C2S_Heartbeat, so it also sizes to 20 bytes; only msgID differs.
    /// </summary>
    public class S2C_Heartbeat : Message
    {
        public S2C_Heartbeat()
        {
            msgID = 3601;
        }

        [FieldOrder(10)]
        private long timeStamp;
        public long TimeStamp
        {
            get { return this.timeStamp; }
            set { this.timeStamp = value; }
        }
    }
    /// <summary>
    /// Has no payload fields, so UpdateMsgLen yields just the 12 header bytes.
    /// </summary>
    public class C2S_Request_Server_State : Message
    {
        public C2S_Request_Server_State()
        {
            msgID = 3602;
        }
    }
    public class S2C_Response_Server_State : Message
    {
        public S2C_Response_Server_State()
        {
            msgID = 3603;
        }

        [FieldOrder(10)]
        private byte result;
        public byte Result
        {
            get { return this.result; }
            set { this.result = value; }
        }
    }
    public class C2S_Request_Create_Room_Record : Message
    {
        public C2S_Request_Create_Room_Record()
        {
            msgID = 4046;
        }
    }
    public class S2C_Response_Create_Room_Record : Message
    {
        public S2C_Response_Create_Room_Record()
        {
            msgID = 4047;
        }

        /// <summary>
        /// Sized as a 4-byte count prefix plus each Room_Record_Info measured field by field
        /// through GetMsgLen, so an empty list still adds 4. The list must not be null when the
        /// message is sized, because GetMsgLen enumerates it directly.
        /// </summary>
        [FieldOrder(10)]
        private List<Room_Record_Info> createRoomRecords = new List<Room_Record_Info>();
        public List<Room_Record_Info> CreateRoomRecords
        {
            get { return this.createRoomRecords; }
            set { this.createRoomRecords = value; }
        }
    }
    public class C2S_Request_Surrender : Message
    {
        public C2S_Request_Surrender()
        {
            msgID = 4058;
        }

        [FieldOrder(10)]
        private uint roomCode;
        public uint RoomCode
        {
            get { return this.roomCode; }
            set { this.roomCode = value; }
        }
    }
    /// <summary>
    /// Sizes to 13 bytes, the header plus Result.
    /// </summary>
    public class S2C_Response_Surrender : Message
    {
        public S2C_Response_Surrender()
        {
            msgID = 4059;
        }

        [FieldOrder(10)]
        private byte result;
        public byte Result
        {
            get { return this.result; }
            set { this.result = value; }
        }
    }
    public class S2C_Send_Dismiss_Room_Vote : Message
    {
        public S2C_Send_Dismiss_Room_Vote()
        {
            msgID = 4055;
        }

        [FieldOrder(10)]
        private uint roleID;
        public uint RoleID
        {
            get { return this.roleID; }
            set { this.roleID = value; }
        }
        [FieldOrder(11)]
        private List<RoomRoleDismissVote> voteState = new List<RoomRoleDismissVote>();
        public List<RoomRoleDismissVote> VoteState
        {
            get { return this.voteState; }
            set { this.voteState = value; }
        }
    }
    /// <summary>
    /// Sizes to 12 + 4 + 1 = 17 bytes: header, RoomCode and the one-byte Result.
    /// </summary>
    public class C2S_Dismiss_Room_Vote_Result : Message
    {
        public C2S_Dismiss_Room_Vote_Result()
        {
            msgID = 4056;
        }

        [FieldOrder(10)]
        private uint roomCode;
        public uint RoomCode
        {
            get { return this.roomCode; }
            set { this.roomCode = value; }
        }
        [FieldOrder(11)]
        private byte result;
        public byte Result
        {
            get { return this.result; }
            set { this.result = value; }
        }
    }
    public class S2C_Dismiss_Room_Vote_Fanal_Result : Message
    {
        public S2C_Dismiss_Room_Vote_Fanal_Result()
        {
            msgID = 4057;
        }

        [FieldOrder(10)]
        private bool dismiss;
        public bool Dismiss
        {
            get { return this.dismiss; }
            set { this.dismiss = value; }
        }
    }
    /// <summary>
    /// Sizes to 14 bytes, the header plus the 2-byte LinkID.
    /// </summary>
    public class System_Close_Link : Message
    {
        public System_Close_Link()
        {
            msgID = 11;
        }

        [FieldOrder(10)]
        private ushort linkID;
        public ushort LinkID
        {
            get { return this.linkID; }
            set { this.linkID = value; }
        }
    }
    /// <summary>
    /// Sized as 12 header bytes, 2 for Type, 2 for Time, and 4 plus the UTF-8 byte count of
    /// Content. With Content "hello" that is 12 + 2 + 2 + 4 + 5 = 25. Content starts null and must
    /// be set before sizing, because a null string makes GetByteCount throw.
    /// </summary>
    public class S2C_Announcement : Message
    {
        public S2C_Announcement()
        {
            msgID = 309;
        }

        [FieldOrder(10)]
        private ushort type;
        public ushort Type
        {
            get { return this.type; }
            set { this.type = value; }
        }
        [FieldOrder(11)]
        private ushort time;
        public ushort Time
        {
            get { return this.time; }
            set { this.time = value; }
        }
        [FieldOrder(12)]
        private string content;
        public string Content
        {
            get { return this.content; }
            set { this.content = value; }
        }
    }
    /// <summary>
    /// The fixed part is 18 bytes: RoleID 4, ChatType 1, ChatID 1, the string prefix 4, BufferSize
    /// 4 and the list prefix 4. With TextContent "ok" and 100 voice bytes, msgLen is 12 + 18 + 2 +
    /// 100 = 132. TextContent must be non-null before sizing.
    /// </summary>
    public class S2C_Notify_Chat : Message
    {
        public S2C_Notify_Chat()
        {
            msgID = 4052;
        }

        [FieldOrder(10)]
        private uint roleID;
        public uint RoleID
        {
            get { return this.roleID; }
            set { this.roleID = value; }
        }
        [FieldOrder(11)]
        private byte chatType;
        public byte ChatType
        {
            get { return this.chatType; }
            set { this.chatType = value; }
        }
        [FieldOrder(12)]
        private byte chatID;
        public byte ChatID
        {
            get { return this.chatID; }
            set { this.chatID = value; }
        }
        [FieldOrder(13)]
        private string textContent;
        public string TextContent
        {
            get { return this.textContent; }
            set { this.textContent = value; }
        }
        /// <summary>
        /// BufferSize is a field of its own. The length count does not derive it from VoiceContent,
        /// which is sized separately as a 4-byte prefix plus one byte per element.
        /// </summary>
        [FieldOrder(14)]
        private uint bufferSize;
        public uint BufferSize
        {
            get { return this.bufferSize; }
            set { this.bufferSize = value; }
        }
        [FieldOrder(15)]
        private List<byte> voiceContent = new List<byte>();
        public List<byte> VoiceContent
        {
            get { return this.voiceContent; }
            set { this.voiceContent = value; }
        }
    }
    /// <summary>
    /// The fixed fields total 33 bytes: five bytes or bools, four uints and three 4-byte list
    /// prefixes. With all three lists empty, msgLen is 12 + 33 = 45. Each reraise entry, player
    /// info and last-round play adds its own recursively counted fields on top.
    /// </summary>
    public class S2C_Send_Relogin_Game_Info : Message
    {
        public S2C_Send_Relogin_Game_Info()
        {
            msgID = 4043;
        }

        [FieldOrder(10)]
        private byte roomState;
        public byte RoomState
        {
            get { return this.roomState; }
            set { this.roomState = value; }
        }
        [FieldOrder(11)]
        private byte gameStatus;
        public byte GameStatus
        {
            get { return this.gameStatus; }
            set { this.gameStatus = value; }
        }
        [FieldOrder(12)]
        private List<ReraiseInfoWithRoleID> allReraiseInfo = new List<ReraiseInfoWithRoleID>();
        public List<ReraiseInfoWithRoleID> AllReraiseInfo
        {
            get { return this.allReraiseInfo; }
            set { this.allReraiseInfo = value; }
        }
        [FieldOrder(13)]
        private uint reraiseTurnRoleID;
        public uint ReraiseTurnRoleID
        {
            get { return this.reraiseTurnRoleID; }
            set { this.reraiseTurnRoleID = value; }
        }
        [FieldOrder(14)]
        private uint reraiseRemainTime;
        public uint ReraiseRemainTime
        {
            get { return this.reraiseRemainTime; }
            set { this.reraiseRemainTime = value; }
        }
        [FieldOrder(15)]
        private List<RedThreeGamePlayerInfo> gamePlayerInfos = new List<RedThreeGamePlayerInfo>();
        public List<RedThreeGamePlayerInfo> GamePlayerInfos
        {
            get { return this.gamePlayerInfos; }
            set { this.gamePlayerInfos = value; }
        }
        [FieldOrder(16)]
        private uint playTurnRoleID;
        public uint PlayTurnRoleID
        {
            get { return this.playTurnRoleID; }
            set { this.playTurnRoleID = value; }
        }
        [FieldOrder(17)]
        private uint playRemainTime;
        public uint PlayRemainTime
        {
            get { return this.playRemainTime; }
            set { this.playRemainTime = value; }
        }
        [FieldOrder(18)]
        private List<PlayCard_Info> lastRoundPlayCards = new List<PlayCard_Info>();
        public List<PlayCard_Info> LastRoundPlayCards
        {
            get { return this.lastRoundPlayCards; }
            set { this.lastRoundPlayCards = value; }
        }
        [FieldOrder(19)]
        private bool isFirstPlay;
        public bool IsFirstPlay
        {
            get { return this.isFirstPlay; }
            set { this.isFirstPlay = value; }
        }
        [FieldOrder(20)]
        private bool isWind;
        public bool IsWind
        {
            get { return this.isWind; }
            set { this.isWind = value; }
        }
        [FieldOrder(21)]
        private byte bombNum;
        public byte BombNum
        {
            get { return this.bombNum; }
            set { this.bombNum = value; }
        }
    }
    /// <summary>
    /// Sizes to 17 bytes: header, RoomCode (4) and Reason (1).
    /// </summary>
    public class S2C_Notify_Dismiss_Room : Message
    {
        public S2C_Notify_Dismiss_Room()
        {
            msgID = 4005;
        }

        [FieldOrder(10)]
        private uint roomCode;
        public uint RoomCode
        {
            get { return this.roomCode; }
            set { this.roomCode = value; }
        }
        [FieldOrder(11)]
        private byte reason;
        public byte Reason
        {
            get { return this.reason; }
            set { this.reason = value; }
        }
    }
    public class S2C_Notify_Player_Offline : Message
    {
        public S2C_Notify_Player_Offline()
        {
            msgID = 4036;
        }

        [FieldOrder(10)]
        private uint roleID;
        public uint RoleID
        {
            get { return this.roleID; }
            set { this.roleID = value; }
        }
    }
    public class S2C_Notify_Player_Online : Message
    {
        public S2C_Notify_Player_Online()
        {
            msgID = 4037;
        }

        [FieldOrder(10)]
        private uint roleID;
        public uint RoleID
        {
            get { return this.roleID; }
            set { this.roleID = value; }
        }
    }
    /// <summary>
    /// Sizes to 24 bytes: the header plus three uints.
    /// </summary>
    public class S2C_Send_Heart5_Diamond3 : Message
    {
        public S2C_Send_Heart5_Diamond3()
        {
            msgID = 4024;
        }

        [FieldOrder(10)]
        private uint roomCode;
        public uint RoomCode
        {
            get { return this.roomCode; }
            set { this.roomCode = value; }
        }
        [FieldOrder(11)]
        private uint heart5RoleID;
        public uint Heart5RoleID
        {
            get { return this.heart5RoleID; }
            set { this.heart5RoleID = value; }
        }
        [FieldOrder(12)]
        private uint diamond3RoleID;
        public uint Diamond3RoleID
        {
            get { return this.diamond3RoleID; }
            set { this.diamond3RoleID = value; }
        }
    }
    public class S2C_Notify_Player_Reraise : Message
    {
        public S2C_Notify_Player_Reraise()
        {
            msgID = 4025;
        }

        [FieldOrder(10)]
        private uint roleID;
        public uint RoleID
        {
            get { return this.roleID; }
            set { this.roleID = value; }
        }
    }
    public class S2C_Notify_Other_Reraise : Message
    {
        public S2C_Notify_Other_Reraise()
        {
            msgID = 4027;
        }

        [FieldOrder(10)]
        private uint roomCode;
        public uint RoomCode
        {
            get { return this.roomCode; }
            set { this.roomCode = value; }
        }
        [FieldOrder(11)]
        private ReraiseInfoWithRoleID reraiseInfo = new ReraiseInfoWithRoleID();
        public ReraiseInfoWithRoleID ReraiseInfo
        {
            get { return this.reraiseInfo; }
            set { this.reraiseInfo = value; }
        }
    }
    /// <summary>
    /// Sizes to 12 + 4 + 1 + 1 = 18 bytes.
    /// </summary>
    public class S2C_Notify_Play_Card : Message
    {
        public S2C_Notify_Play_Card()
        {
            msgID = 4029;
        }

        [FieldOrder(10)]
        private uint roleID;
        public uint RoleID
        {
            get { return this.roleID; }
            set { this.roleID = value; }
        }
        [FieldOrder(11)]
        private bool isFirstPlay;
        public bool IsFirstPlay
        {
            get { return this.isFirstPlay; }
            set { this.isFirstPlay = value; }
        }
        [FieldOrder(12)]
        private bool isWind;
        public bool IsWind
        {
            get { return this.isWind; }
            set { this.isWind = value; }
        }
    }
    public class S2C_Notify_Other_Play_Card : Message
    {
        public S2C_Notify_Other_Play_Card()
        {
            msgID = 4031;
        }

        [FieldOrder(10)]
        private uint roomCode;
        public uint RoomCode
        {
            get { return this.roomCode; }
            set { this.roomCode = value; }
        }
        /// <summary>
        /// Starts non-null for the same reason as other nested objects: GetMsgLen recurses into it.
        /// Its fields count toward msgLen together with RoomCode and the one-byte RemainCardNum.
        /// </summary>
        [FieldOrder(11)]
        private PlayCard_Info playCardInfo = new PlayCard_Info();
        public PlayCard_Info PlayCardInfo
        {
            get { return this.playCardInfo; }
            set { this.playCardInfo = value; }
        }
        [FieldOrder(12)]
        private byte remainCardNum;
        public byte RemainCardNum
        {
            get { return this.remainCardNum; }
            set { this.remainCardNum = value; }
        }
    }
    /// <summary>
    /// Sizes to 21 bytes: header, two uints and the one-byte Ranking.
    /// </summary>
    public class S2C_Notify_Player_Without_Hand_Card : Message
    {
        public S2C_Notify_Player_Without_Hand_Card()
        {
            msgID = 4034;
        }

        [FieldOrder(10)]
        private uint roomCode;
        public uint RoomCode
        {
            get { return this.roomCode; }
            set { this.roomCode = value; }
        }
        [FieldOrder(11)]
        private uint roleID;
        public uint RoleID
        {
            get { return this.roleID; }
            set { this.roleID = value; }
        }
        [FieldOrder(12)]
        private byte ranking;
        public byte Ranking
        {
            get { return this.ranking; }
            set { this.ranking = value; }
        }
    }
    public class S2C_Notify_Heart_3_Out : Message
    {
        public S2C_Notify_Heart_3_Out()
        {
            msgID = 4033;
        }

        [FieldOrder(10)]
        private uint roleID;
        public uint RoleID
        {
            get { return this.roleID; }
            set { this.roleID = value; }
        }
    }
    public class S2C_Send_Game_Result : Message
    {
        public S2C_Send_Game_Result()
        {
            msgID = 4035;
        }

        /// <summary>
        /// Counted as 4 bytes plus each GameRedThree_Result's fields, so a result for N entries
        /// grows with N; the two uints that follow add a fixed 8.
        /// </summary>
        [FieldOrder(10)]
        private List<GameRedThree_Result> gameResult = new List<GameRedThree_Result>();
        public List<GameRedThree_Result> GameResult
        {
            get { return this.gameResult; }
            set { this.gameResult = value; }
        }
        [FieldOrder(11)]
        private uint heart3RoleID;
        public uint Heart3RoleID
        {
            get { return this.heart3RoleID; }
            set { this.heart3RoleID = value; }
        }
        [FieldOrder(12)]
        private uint diamond3RoleID;
        public uint Diamond3RoleID
        {
            get { return this.diamond3RoleID; }
            set { this.diamond3RoleID = value; }
        }
    }
    public class S2C_Send_Room_End : Message
    {
        public S2C_Send_Room_End()
        {
            msgID = 4038;
        }

        [FieldOrder(10)]
        private uint roomCode;
        public uint RoomCode
        {
            get { return this.roomCode; }
            set { this.roomCode = value; }
        }
        /// <summary>
        /// The list prefix and each RoomResult's fields are counted, so msgLen grows with the
        /// number of entries, on top of 12 + 4 for the header and RoomCode.
        /// </summary>
        [FieldOrder(11)]
        private List<RoomResult> results = new List<RoomResult>();
        public List<RoomResult> Results
        {
            get { return this.results; }
            set { this.results = value; }
        }
    }
    /// <summary>
    /// Each card is one byte element, so a hand of 13 cards adds 4 + 13 = 17 bytes. With four
    /// entries in PlayerRemainCardNum the message totals 12 + 4 + 4 + 17 + 8 = 45.
    /// </summary>
    public class S2C_Send_Hand_Card : Message
    {
        public S2C_Send_Hand_Card()
        {
            msgID = 4023;
        }

        [FieldOrder(10)]
        private uint roomCode;
        public uint RoomCode
        {
            get { return this.roomCode; }
            set { this.roomCode = value; }
        }
        [FieldOrder(11)]
        private uint roleID;
        public uint RoleID
        {
            get { return this.roleID; }
            set { this.roleID = value; }
        }
        [FieldOrder(12)]
        private List<byte> handCards = new List<byte>();
        public List<byte> HandCards
        {
            get { return this.handCards; }
            set { this.handCards = value; }
        }
        [FieldOrder(13)]
        private List<byte> playerRemainCardNum = new List<byte>();
        public List<byte> PlayerRemainCardNum
        {
            get { return this.playerRemainCardNum; }
            set { this.playerRemainCardNum = value; }
        }
    }
    public class S2C_Notify_Can_Start_Game : Message
    {
        public S2C_Notify_Can_Start_Game()
        {
            msgID = 4019;
        }

        [FieldOrder(10)]
        private uint roomCode;
        public uint RoomCode
        {
            get { return this.roomCode; }
            set { this.roomCode = value; }
        }
    }
    /// <summary>
    /// No payload, so this message sizes to the 12 header bytes.
    /// </summary>
    public class S2C_Notify_Room_Game_Start : Message
    {
        public S2C_Notify_Room_Game_Start()
        {
            msgID = 4021;
        }
    }
    public class S2C_Notify_Player_Join : Message
    {
        public S2C_Notify_Player_Join()
        {
            msgID = 4010;
        }

        /// <summary>
        /// Starts non-null because GetMsgLen recurses into it; its size comes from
        /// Room_Player_Info's own fields.
        /// </summary>
        [FieldOrder(10)]
        private Room_Player_Info playerInfo = new Room_Player_Info();
        public Room_Player_Info PlayerInfo
        {
            get { return this.playerInfo; }
            set { this.playerInfo = value; }
        }
    }
    /// <summary>
    /// Sizes to 12 + 2 + 20 = 34 bytes: the header, CurGameNum, and the fixed 20 bytes of
    /// Room_Basic_Info.
    /// </summary>
    public class S2C_Send_Room_Info : Message
    {
        public S2C_Send_Room_Info()
        {
            msgID = 4011;
        }

        [FieldOrder(10)]
        private ushort curGameNum;
        public ushort CurGameNum
        {
            get { return this.curGameNum; }
            set { this.curGameNum = value; }
        }
        [FieldOrder(11)]
        private Room_Basic_Info roomInfo = new Room_Basic_Info();
        public Room_Basic_Info RoomInfo
        {
            get { return this.roomInfo; }
            set { this.roomInfo = value; }
        }
    }
    public class S2C_Send_Room_Players : Message
    {
        public S2C_Send_Room_Players()
        {
            msgID = 4012;
        }

        /// <summary>
        /// Sized as a 4-byte count plus each Room_Player_Info's fields, so the length grows with
        /// the number of players sent.
        /// </summary>
        [FieldOrder(10)]
        private List<Room_Player_Info> playersInfo = new List<Room_Player_Info>();
        public List<Room_Player_Info> PlayersInfo
        {
            get { return this.playersInfo; }
            set { this.playersInfo = value; }
        }
    }
    /// <summary>
    /// Sizes to 21 bytes: header, two uints and the one-byte Reason.
    /// </summary>
    public class S2C_Notify_Player_Leave_Room : Message
    {
        public S2C_Notify_Player_Leave_Room()
        {
            msgID = 4015;
        }

        [FieldOrder(10)]
        private uint roomCode;
        public uint RoomCode
        {
            get { return this.roomCode; }
            set { this.roomCode = value; }
        }
        [FieldOrder(11)]
        private uint roleID;
        public uint RoleID
        {
            get { return this.roleID; }
            set { this.roleID = value; }
        }
        [FieldOrder(12)]
        private byte reason;
        public byte Reason
        {
            get { return this.reason; }
            set { this.reason = value; }
        }
    }
    /// <summary>
    /// Sizes to 20 bytes: the header plus RoomCode and RoleID.
    /// </summary>
    public class S2C_Notify_Player_Room_Ready : Message
    {
        public S2C_Notify_Player_Room_Ready()
        {
            msgID = 4018;
        }

        [FieldOrder(10)]
        private uint roomCode;
        public uint RoomCode
        {
            get { return this.roomCode; }
            set { this.roomCode = value; }
        }
        [FieldOrder(11)]
        private uint roleID;
        public uint RoleID
        {
            get { return this.roleID; }
            set { this.roleID = value; }
        }
    }
    public class S2C_Response_Role_Base_Info : Message
    {
        public S2C_Response_Role_Base_Info()
        {
            msgID = 210;
        }

        /// <summary>
        /// Adds 37 bytes plus the UTF-8 lengths of NickName and HeadUrl, so this message is at
        /// least 12 + 37 = 49 bytes. Both strings must be set before sizing.
        /// </summary>
        [FieldOrder(10)]
        private Role_Basic_Client_Info basicInfo = new Role_Basic_Client_Info();
        public Role_Basic_Client_Info BasicInfo
        {
            get { return this.basicInfo; }
            set { this.basicInfo = value; }
        }
    }
    /// <summary>
    /// Carries no payload, so it sizes to the 12 header bytes.
    /// </summary>
    public class S2C_Response_Role_Last : Message
    {
        public S2C_Response_Role_Last()
        {
            msgID = 214;
        }
    }
    /// <summary>
    /// Sizes to 12 + 1 + 4 = 17 bytes whatever DataType says.
    /// </summary>
    public class S2C_Refresh_Single_Role_Data : Message
    {
        public S2C_Refresh_Single_Role_Data()
        {
            msgID = 6000;
        }

        [FieldOrder(10)]
        private byte dataType;
        public byte DataType
        {
            get { return this.dataType; }
            set { this.dataType = value; }
        }
        [FieldOrder(11)]
        private uint value;
        public uint Value
        {
            get { return this.value; }
            set { this.value = value; }
        }
    }
    public class MsgID
    {
        /// <summary>
        /// Maps each of the 18 request IDs to its response ID. Only request types have keys, so a
        /// lookup with a server-pushed ID such as a notify message finds nothing, and the indexer
        /// throws KeyNotFoundException for a missing key. TryGetValue or ContainsKey avoids that.
        /// </summary>
        public static Dictionary<Msg_ID, Msg_ID> Request_Response_Dic = new Dictionary<Msg_ID, Msg_ID>
        {
            {Msg_ID.C2S_REQUEST_CREATE_ACCOUNT_ID, Msg_ID.S2C_RESPONSE_CREATE_ACCOUNT_ID },
            {Msg_ID.C2S_REQUEST_LOGIN_ID, Msg_ID.S2C_RESPONSE_LOGIN_ID },
            {Msg_ID.C2S_REQUEST_CREATE_ROOM_ID, Msg_ID.S2C_RESPONSE_CREATE_ROOM_ID },
            {Msg_ID.C2S_REQUEST_DISMISS_ROOM_ID, Msg_ID.S2C_RESPONSE_DISMISS_ROOM_ID },
            {Msg_ID.C2S_REQUEST_LEAVE_ROOM_ID, Msg_ID.S2C_RESPONSE_LEAVE_ROOM_ID },
            {Msg_ID.C2S_REQUEST_GAME_READY_ID, Msg_ID.S2C_RESPONSE_GAME_READY_ID },
            {Msg_ID.C2S_REQUEST_JOIN_ROOM_ID, Msg_ID.S2C_RESPONSE_JOIN_ROOM_ID },
            {Msg_ID.C2S_REQUEST_ROOM_GAME_START_ID, Msg_ID.S2C_RESPONSE_ROOM_GAME_START_ID },
            {Msg_ID.C2S_REQUEST_PLAYER_RERAISE_ID, Msg_ID.S2C_RESPONSE_PLAYER_RERAISE_ID },
            {Msg_ID.C2S_REQUEST_PLAY_CARD_ID, Msg_ID.S2C_RESPONSE_PLAY_CARD_ID },
            {Msg_ID.C2S_REQUEST_RE_IN_ROOM_ID, Msg_ID.S2C_RESPONSE_RE_IN_ROOM_ID },
            {Msg_ID.C2S_REQUEST_RE_IN_GAME_ID, Msg_ID.S2C_RESPONSE_RE_IN_GAME_ID },
            {Msg_ID.C2S_REQUEST_JOIN_GOLD_ROOM_ID, Msg_ID.S2C_RESPONSE_JOIN_GOLD_ROOM_ID },
            {Msg_ID.C2S_REQUEST_ACTIVITY_ID, Msg_ID.S2C_RESPONSE_ACTIVITY_ID },
            {Msg_ID.C2S_REQUEST_SERVER_STATE_ID, Msg_ID.S2C_RESPONSE_SERVER_STATE_ID },
            {Msg_ID.C2S_REQUEST_CREATE_ROOM_RECORD_ID, Msg_ID.S2C_RESPONSE_CREATE_ROOM_RECORD_ID },
            {Msg_ID.C2S_HEARTBEAT_ID, Msg_ID.S2C_HEARTBEAT_ID },
            {Msg_ID.C2S_REQUEST_SURRENDER_ID, Msg_ID.S2C_RESPONSE_SURRENDER_ID },
        };
    }
    /// <summary>
    /// Base of every message in this file. It holds the header fields and owns sizing, writing and
    /// reading, all driven by reflection over the runtime type's fields, so subclasses only declare
    /// fields and set msgID.
    /// </summary>
    public class Message : GameNetwork.IMessage
    {
        public enum Length
        {
            SMALL = 64,
            MIDDLE = 256,
            LONG = 1024,
            SUPER = 4096,
        }
        /// <summary>
        /// Counts toward itself: GetMsgLen sizes this field like any other uint, so msgLen covers
        /// the whole message, header included.
        /// </summary>
        [FieldOrder(0)]
        public uint msgLen;
        [FieldOrder(1)]
        public uint msgID;
        [FieldOrder(2)]
        public uint gateID;
        public Message()
        {
        }
        /// <summary>
        /// Computes the size of the whole object tree first and then stores it. The stale msgLen
        /// value never affects the result, since its field always adds a flat 4 bytes.
        /// </summary>
        public uint UpdateMsgLen()
        {
            return msgLen = GetMsgLen(0, this);
        }
        /// <summary>
        /// Adds the size of each instance field of obj to field_len: fixed widths for the primitive
        /// types listed, a 4-byte prefix plus UTF-8 bytes for strings, and recursion for
        /// class-typed fields and List&lt;T&gt; contents. Fields of any other type, such as enums
        /// or structs, add nothing. Every call in this class passes 0, so field_len only seeds the
        /// total.
        /// </summary>
        private uint GetMsgLen(uint field_len, object obj)
        {
            uint len = field_len;
            // Public and NonPublic together pick up the private payload fields declared by each
            // subclass as well as the public header fields inherited from Message. Private fields
            // declared on a base class are not returned for a derived type.
            var fieldInfos = obj.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            foreach (var field in fieldInfos)
            {
                // Tested before the IsClass branch because string is a class and would otherwise
                // be recursed into as a nested object.
                if (field.FieldType == typeof(string))
                {
                    len += 4;
                    // Throws ArgumentNullException when the field is null, so every string field
                    // must be set before sizing. Multi-byte characters count by their UTF-8 bytes,
                    // not by character count.
                    int string_len = System.Text.UTF8Encoding.UTF8.GetByteCount((string)field.GetValue(obj));
                    len += (uint)string_len;
                }
                else if (field.FieldType == typeof(bool))
                {
                    len += 1;
                }
                else if (field.FieldType == typeof(char))
                {
                    len += 2;
                }
                else if (field.FieldType == typeof(short))
                {
                    len += 2;
                }
                else if (field.FieldType == typeof(ushort))
                {
                    len += 2;
                }
                else if (field.FieldType == typeof(int))
                {
                    len += 4;
                }
                else if (field.FieldType == typeof(uint))
                {
                    len += 4;
                }
                else if (field.FieldType == typeof(Int64))
                {
                    len += 8;
                }
                else if (field.FieldType == typeof(UInt64))
                {
                    len += 8;
                }
                else if (field.FieldType == typeof(float))
                {
                    len += 4;
                }
                else if (field.FieldType == typeof(double))
                {
                    len += 8;
                }
                else if (field.FieldType == typeof(byte))
                {
                    len += 1;
                }
                else if (field.FieldType.IsClass)
                {
                    // Only constructed List<T> types match here, since the test compares their
                    // generic type definition with List<>.
                    if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        // 4 bytes for the element count, so an empty list still adds 4.
                        len += 4;
                        // The list must be non-null: the as-cast of null gives null and the
                        // foreach then throws. For example, a List<byte> with 3 elements adds 4 +
                        // 3 × 1 = 7.
                        foreach (var item in field.GetValue(obj) as IEnumerable)
                        {
                            // Class elements recurse into GetMsgLen field by field. Value
                            // elements, such as the bytes in card and voice lists, go to GetLen by
                            // their runtime type.
                            if(item.GetType().IsClass)
                            {
                                len += GetMsgLen(0, item);
                            }
                            else
                            {
                                len += GetLen(item.GetType(), item);
                            }
                        }
                    }
                    else
                    {
                        // The nested object must be non-null because the recursive call starts
                        // with obj.GetType(). Each message in this file initializes its nested
                        // objects in field initializers for this reason.
                        len += GetMsgLen(0, field.GetValue(obj));
                    }
                }
            }
            return len;
        }
        /// <summary>
        /// Returns the fixed width of one value, chosen by the type passed in. Any type not listed
        /// returns 0, so such list elements add nothing beyond the list's 4-byte prefix.
        /// </summary>
        private uint GetLen(Type type, object value)
        {
            uint len = 0;
            if (type == typeof(string))
            {
                len += 4;
                int string_len = System.Text.UTF8Encoding.UTF8.GetByteCount((string)value);
                len += (ushort)string_len;
            }
            else if(type == typeof(bool))
            {
                len += 1;
            }
            else if (type == typeof(char))
            {
                len += 2;
            }
            else if (type == typeof(short))
            {
                len += 2;
            }
            else if (type == typeof(ushort))
            {
                len += 2;
            }
            else if (type == typeof(int))
            {
                len += 4;
            }
            else if (type == typeof(uint))
            {
                len += 4;
            }
            else if (type == typeof(Int64))
            {
                len += 8;
            }
            else if (type == typeof(UInt64))
            {
                len += 8;
            }
            else if (type == typeof(float))
            {
                len += 4;
            }
            else if (type == typeof(double))
            {
                len += 8;
            }
            else if (type == typeof(byte))
            {
                len += 1;
            }
            return len;
        }
        /// <summary>
        /// Writing starts at the stream's current position. The BinaryWriter is not disposed here,
        /// so the MemoryStream stays open for the caller.
        /// </summary>
        public void WriteToStream(System.IO.MemoryStream stream)
        {
            // Must run before writing. Without it the header would carry whatever msgLen held
            // before, 0 on a fresh message, instead of the current size.
            UpdateMsgLen();
            var writer = new System.IO.BinaryWriter(stream);
            StreamWriter.WriteToStream(writer, this.GetType(), this);
        }
        /// <summary>
        /// Fills this instance's fields in place. msgLen is taken as read from the stream and not
        /// recomputed.
        /// </summary>
        public void ReadFromStream(System.IO.MemoryStream stream, Int64 offset)
        {
            var reader = new System.IO.BinaryReader(stream);
            // Seeks to offset counted from the start of the stream, not from the current position,
            // so callers pass the absolute start of the message.
            stream.Seek(offset, System.IO.SeekOrigin.Begin);
            StreamRead.ReadFromStream(reader, this.GetType(), this);
        }
    }
}
