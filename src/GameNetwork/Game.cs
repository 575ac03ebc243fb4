/*
 * Defines the room and in-game messages: creating, joining, leaving, dismissing and re-entering a
 * room, readying up, starting a game, raising, playing cards, joining a gold room, and chatting.
 * Each class derives from Message, sets its msgID in its constructor, and wraps private
 * FieldOrder-tagged fields in properties that store values unchanged. Requests mostly carry a room
 * code plus a few action fields. Replies mostly carry a numeric Result whose codes are listed
 * beside the field. Result is a uint in some replies and a byte in others, so moving a value
 * between them needs a cast. Object and list fields differ in their defaults, as noted at each.
 */
using System.Collections.Generic;
namespace GameNetwork
{
    /// <summary>
    /// msgID 4000. BasicInfo starts as a new Room_Basic_Info, so it is never null unless a caller
    /// assigns null.
    /// </summary>
    public class C2S_Request_Create_Room : Message
    {
        public C2S_Request_Create_Room()
        {
            msgID = 4000;
        }

        /**
		 *房间基本信息
		*/
        [FieldOrder(10)]
        private Room_Basic_Info basicInfo = new Room_Basic_Info();

        /// <summary>  
        /// 房间基本信息  
        /// </summary>
        public Room_Basic_Info BasicInfo
        {
            get { return basicInfo; }
            set { basicInfo = value; }
        }
    }

    /// <summary>
    /// Reply to room creation with msgID 4003 and a uint Result.
    /// </summary>
    public class S2C_Response_Create_Room : Message
    {
        public S2C_Response_Create_Room()
        {
            msgID = 4003;
        }

        /**
		 *0成功，52不是会员
		*/
        [FieldOrder(10)]
        private uint result;

        /// <summary>  
        /// 0成功，52不是会员  
        /// </summary>
        public uint Result
        {
            // Result accepts any uint; only 0 and 52 are documented.
            get { return result; }
            set { result = value; }
        }
    }

    /// <summary>
    /// msgID 4004. It names both the role and the room, plus a one-byte Reason whose codes 0 to 5
    /// are listed on the field.
    /// </summary>
    public class C2S_Request_Dismiss_Room : Message
    {
        public C2S_Request_Dismiss_Room()
        {
            msgID = 4004;
        }

        /**
		 *角色id
		*/
        [FieldOrder(10)]
        private uint roleID;
        /**
         *房间编号
        */
        [FieldOrder(11)]
        private uint roomCode;
        /**
         *解散：0正常，1房费不足，2vip,3超时,4强制解散(无条件解散),5游戏开始2分钟 游戏开始2分钟内房主才有权限解散
        */
        [FieldOrder(12)]
        private byte reason;

        /// <summary>  
        /// 角色id  
        /// </summary>
        public uint RoleID
        {
            get { return roleID; }
            set { roleID = value; }
        }
        /// <summary>  
        /// 房间编号  
        /// </summary> 
        public uint RoomCode
        {
            get { return roomCode; }
            // RoomCode identifies the room to dismiss; RoleID names who asks.
            set { roomCode = value; }
        }
        /// <summary>  
        /// 解散：0正常，1房费不足，2vip,3超时,4强制解散(无条件解散),5游戏开始2分钟 游戏开始2分钟内房主才有权限解散  
        /// </summary> 
        public byte Reason
        {
            get { return reason; }
            // Reason accepts any byte; values beyond the listed 0 to 5 are stored without
            // complaint.
            set { reason = value; }
        }
    }

    /// <summary>
    /// msgID 4006; 53 is the listed refusal code.
    /// </summary>
    public class S2C_Response_Dismiss_Room : Message
    {
        public S2C_Response_Dismiss_Room()
        {
            msgID = 4006;
        }

        /**
		 *0成功，53不允许解散
		*/
        [FieldOrder(10)]
        private uint result;

        /// <summary>  
        /// 0成功，53不允许解散  
        /// </summary>
        public uint Result
        {
            get { return result; }
            set { result = value; }
        }
    }

    /// <summary>
    /// msgID 4013. Unlike the dismiss request it carries no role ID, only the room code and a
    /// Reason byte with no listed codes.
    /// </summary>
    public class C2S_Request_Leave_Room : Message
    {
        public C2S_Request_Leave_Room()
        {
            msgID = 4013;
        }

        /**
		 *房间编号
		*/
        [FieldOrder(10)]
        private uint roomCode;
        /**
         *原因
        */
        [FieldOrder(11)]
        private byte reason;

        /// <summary>  
        /// 房间编号  
        /// </summary>
        public uint RoomCode
        {
            get { return roomCode; }
            set { roomCode = value; }
        }
        /// <summary>  
        /// 原因  
        /// </summary> 
        public byte Reason
        {
            get { return reason; }
            set { reason = value; }
        }
    }

    /// <summary>
    /// msgID 4014; 56 is the listed code for the room owner being refused.
    /// </summary>
    public class S2C_Response_Leave_Room : Message
    {
        public S2C_Response_Leave_Room()
        {
            msgID = 4014;
        }

        /**
		 *0成功，56房主不能离开
		*/
        [FieldOrder(10)]
        private uint result;

        /// <summary>  
        /// 0成功，56房主不能离开  
        /// </summary>
        public uint Result
        {
            get { return result; }
            set { result = value; }
        }
    }

    /// <summary>
    /// msgID 4016; the room code is the only payload.
    /// </summary>
    public class C2S_Request_Game_Ready : Message
    {
        public C2S_Request_Game_Ready()
        {
            msgID = 4016;
        }

        /**
		 *房间编号
		*/
        [FieldOrder(10)]
        private uint roomCode;

        /// <summary>  
        /// 房间编号  
        /// </summary>
        public uint RoomCode
        {
            get { return roomCode; }
            set { roomCode = value; }
        }
    }

    /// <summary>
    /// msgID 4017; only 0 is documented, as success.
    /// </summary>
    public class S2C_Response_Game_Ready : Message
    {
        public S2C_Response_Game_Ready()
        {
            msgID = 4017;
        }

        [FieldOrder(10)]
        private uint result;

        /// <summary>  
        /// 返回结果
        /// 0 成功  
        /// </summary>
        public uint Result
        {
            get { return result; }
            set { result = value; }
        }
    }

    /// <summary>
    /// msgID 4008; the room code is the only payload.
    /// </summary>
    public class C2S_Request_Join_Room : Message
    {
        public C2S_Request_Join_Room()
        {
            msgID = 4008;
        }

        /**
		 *房间编号
		*/
        [FieldOrder(10)]
        private uint roomCode;

        /// <summary>  
        /// 房间编号  
        /// </summary>
        public uint RoomCode
        {
            get { return roomCode; }
            set { roomCode = value; }
        }
    }

    /// <summary>
    /// msgID 4009. Result is a uint, so the listed code 10000 fits; a byte stops at 255 and could
    /// not hold it.
    /// </summary>
    public class S2C_Response_Join_Room : Message
    {
        public S2C_Response_Join_Room()
        {
            msgID = 4009;
        }

        /**
		 *0成功，1密码错误，2对方拒绝，4对方不在线 ，5房主不在线...10000结果不存储
		*/
        [FieldOrder(10)]
        private uint result;
        /**
         *0成功，在房间的位置
        */
        [FieldOrder(11)]
        private byte gamePosition;

        /// <summary>  
        /// 0成功，1密码错误，2对方拒绝，4对方不在线 ，5房主不在线...10000结果不存储  
        /// </summary>
        public uint Result
        {
            get { return result; }
            set { result = value; }
        }
        /// <summary>  
        /// 0成功，在房间的位置  
        /// </summary> 
        public byte GamePosition
        {
            // GamePosition is a byte seat position stored independently of Result.
            get { return gamePosition; }
            set { gamePosition = value; }
        }
    }

    /// <summary>
    /// msgID 4020; the room code is the only payload.
    /// </summary>
    public class C2S_Request_Room_Game_Start : Message
    {
        public C2S_Request_Room_Game_Start()
        {
            msgID = 4020;
        }

        /**
		 *房间编码
		*/
        [FieldOrder(10)]
        private uint roomCode;

        /// <summary>  
        /// 房间编码  
        /// </summary>
        public uint RoomCode
        {
            get { return roomCode; }
            set { roomCode = value; }
        }
    }

    /// <summary>
    /// msgID 4022; Result is a byte with codes 0 to 3 listed on the field.
    /// </summary>
    public class S2C_Response_Room_Game_Start : Message
    {
        public S2C_Response_Room_Game_Start()
        {
            msgID = 4022;
        }

        /**
		 *结果：0游戏开始成功，1有玩家试胆不满10人无法开始游戏，2房卡不足，3用户金币不够
		*/
        [FieldOrder(10)]
        private byte result;

        /// <summary>  
        /// 结果：0游戏开始成功，1有玩家试胆不满10人无法开始游戏，2房卡不足，3用户金币不够  
        /// </summary>
        public byte Result
        {
            get { return result; }
            set { result = value; }
        }
    }

    /// <summary>
    /// msgID 4026. ReraiseInfo has no initializer, so it is null until assigned, and a sender must
    /// set it before the message is used.
    /// </summary>
    public class C2S_Request_Player_Reraise : Message
    {
        public C2S_Request_Player_Reraise()
        {
            msgID = 4026;
        }

        /**
		 *房间编码
		*/
        [FieldOrder(10)]
        private uint roomCode;
        /**
         *加倍消息
        */
        [FieldOrder(11)]
        private ReraiseInfoWithRoleID reraiseInfo;

        /// <summary>  
        /// 房间编码  
        /// </summary>
        public uint RoomCode
        {
            get { return roomCode; }
            // RoomCode and ReraiseInfo are independent fields; nothing checks that the raise data
            // refers to this room.
            set { roomCode = value; }
        }
        /// <summary>  
        /// 加倍消息  
        /// </summary> 
        public ReraiseInfoWithRoleID ReraiseInfo
        {
            get { return reraiseInfo; }
            set { reraiseInfo = value; }
        }
    }

    /// <summary>
    /// msgID 4028; it returns a room code alongside a uint Result with codes 0 to 6.
    /// </summary>
    public class S2C_Response_Player_Reraise : Message
    {
        public S2C_Response_Player_Reraise()
        {
            msgID = 4028;
        }

        /**
		 *房间编码
		*/
        [FieldOrder(10)]
        private uint roomCode;
        /**
         *结果：0加倍成功，1房间内不存在你要加倍的玩家，2现在不是你加倍的阶段，3超过加倍最大次数，4creditMgr.useCreditFree=true&&加注大于1　为抽水加倍失败，5免费抽水加倍失败，6你没有一手里有张黑三，不能抽水加倍
        */
        [FieldOrder(11)]
        private uint result;

        /// <summary>  
        /// 房间编码  
        /// </summary>
        public uint RoomCode
        {
            get { return roomCode; }
            // The reply carries its own room code in addition to Result.
            set { roomCode = value; }
        }
        /// <summary>  
        /// 结果：0加倍成功，1房间内不存在你要加倍的玩家，2现在不是你加倍的阶段，3超过加倍最大次数，4creditMgr.useCreditFree=true&&加注大于1　为抽水加倍失败，5免费抽水加倍失败，6你没有一手里有张黑三，不能抽水加倍  
        /// </summary> 
        public uint Result
        {
            get { return result; }
            set { result = value; }
        }
    }

    /// <summary>
    /// msgID 4030. PlayCardInfo starts as null, so callers must assign it before sending.
    /// </summary>
    public class C2S_Request_Play_Card : Message
    {
        public C2S_Request_Play_Card()
        {
            msgID = 4030;
        }

        /**
		 *房间编码
		*/
        [FieldOrder(10)]
        private uint roomCode;
        /**
         *出牌信息
        */
        [FieldOrder(11)]
        private PlayCard_Info playCardInfo;

        /// <summary>  
        /// 房间编码  
        /// </summary>
        public uint RoomCode
        {
            get { return roomCode; }
            set { roomCode = value; }
        }
        /// <summary>  
        /// 出牌信息  
        /// </summary> 
        public PlayCard_Info PlayCardInfo
        {
            get { return playCardInfo; }
            // The getter returns whatever was assigned, including null.
            set { playCardInfo = value; }
        }
    }

    /// <summary>
    /// msgID 4032; a byte Result with codes 0 to 5 listed on the field.
    /// </summary>
    public class S2C_Response_Play_Card : Message
    {
        public S2C_Response_Play_Card()
        {
            msgID = 4032;
        }

        /**
		 *结果：0出牌成功，1房间内不存在你要出牌的玩家，2现在不是你出牌的时间，3牌型错误，4你没有这张牌不能出,5该局你已经过牌了,
		*/
        [FieldOrder(10)]
        private byte result;

        /// <summary>  
        /// 结果：0出牌成功，1房间内不存在你要出牌的玩家，2现在不是你出牌的时间，3牌型错误，4你没有这张牌不能出,5该局你已经过牌了,  
        /// </summary>
        public byte Result
        {
            get { return result; }
            set { result = value; }
        }
    }

    /// <summary>
    /// msgID 4039; a rejoin-room request carrying only the room code.
    /// </summary>
    public class C2S_Request_Re_In_Room : Message
    {
        public C2S_Request_Re_In_Room()
        {
            msgID = 4039;
        }

        /**
		 *重进房间 房间号
		*/
        [FieldOrder(10)]
        private uint roomCode;

        /// <summary>  
        /// 重进房间 房间号  
        /// </summary>
        public uint RoomCode
        {
            get { return roomCode; }
            set { roomCode = value; }
        }
    }

    /// <summary>
    /// msgID 4040; a byte Result with codes 0 to 2.
    /// </summary>
    public class S2C_Response_Re_In_Room : Message
    {
        public S2C_Response_Re_In_Room()
        {
            msgID = 4040;
        }

        /**
		 *重连回房间结果：0成功，1房间人员已满，2房间不存在
		*/
        [FieldOrder(10)]
        private byte result;

        /// <summary>  
        /// 重连回房间结果：0成功，1房间人员已满，2房间不存在  
        /// </summary>
        public byte Result
        {
            get { return result; }
            set { result = value; }
        }
    }

    /// <summary>
    /// msgID 4041; a rejoin-game request carrying only the room code.
    /// </summary>
    public class C2S_Request_Re_In_Game : Message
    {
        public C2S_Request_Re_In_Game()
        {
            msgID = 4041;
        }

        /**
		 *重进游戏  房间号
		*/
        [FieldOrder(10)]
        private uint roomCode;

        /// <summary>  
        /// 重进游戏  房间号  
        /// </summary>
        public uint RoomCode
        {
            get { return roomCode; }
            set { roomCode = value; }
        }
    }

    /// <summary>
    /// msgID 4042; Result is 0 or 1 according to the field note.
    /// </summary>
    public class S2C_Response_Re_In_Game : Message
    {
        public S2C_Response_Re_In_Game()
        {
            msgID = 4042;
        }

        /**
		 *0 回到游戏成功，1回到游戏失败
		*/
        [FieldOrder(10)]
        private byte result;

        /// <summary>  
        /// 0 回到游戏成功，1回到游戏失败  
        /// </summary>
        public byte Result
        {
            get { return result; }
            set { result = value; }
        }
    }

    /// <summary>
    /// msgID 4044. No room code is sent, only whether a room may be created, the game type and the
    /// Rate multiplier.
    /// </summary>
    public class C2S_Request_Join_Gold_Room : Message
    {
        public C2S_Request_Join_Gold_Room()
        {
            msgID = 4044;
        }

        /**
		 *是否可以创建一个房间
		*/
        [FieldOrder(10)]
        private bool canCreateRoom;
        /**
         *游戏类型
        */
        [FieldOrder(11)]
        private byte gameType;
        /**
         *探底倍数
        */
        [FieldOrder(12)]
        private uint rate;

        /// <summary>  
        /// 是否可以创建一个房间  
        /// </summary>
        public bool CanCreateRoom
        {
            get { return canCreateRoom; }
            // CanCreateRoom defaults to false when not set.
            set { canCreateRoom = value; }
        }
        /// <summary>  
        /// 游戏类型  
        /// </summary> 
        public byte GameType
        {
            get { return gameType; }
            // GameType is a byte; this file does not define its values.
            set { gameType = value; }
        }
        /// <summary>  
        /// 探底倍数  
        /// </summary> 
        public uint Rate
        {
            get { return rate; }
            // Rate is a uint multiplier with no bounds checked here.
            set { rate = value; }
        }
    }

    /// <summary>
    /// msgID 4045; a byte Result with the codes 0, 1, 4, 8 and 9 listed, plus a seat position.
    /// </summary>
    public class S2C_Response_Join_Gold_Room : Message
    {
        public S2C_Response_Join_Gold_Room()
        {
            msgID = 4045;
        }

        /**
		 *错误码
		 *0:有座位
		 *1:先创建房间
		 *4:金币不足
		 *8:创建房间失败
		 *9:游戏系统维护中，请退出
		*/
        [FieldOrder(10)]
        private byte result;
        /**
         *在房间的位置
        */
        [FieldOrder(11)]
        private byte gamePosition;

        /// <summary>  
        /// 错误码 
        ///0:有座位 
        ///1:先创建房间 
        ///4:金币不足 
        ///8:创建房间失败 
        ///9:游戏系统维护中，请退出
        /// </summary>
        public byte Result
        {
            get { return result; }
            set { result = value; }
        }
        /// <summary>  
        /// 在房间的位置  
        /// </summary> 
        public byte GamePosition
        {
            get { return gamePosition; }
            // The same kind of byte seat position as in the join-room reply, stored as given.
            set { gamePosition = value; }
        }
    }

    /// <summary>
    /// msgID 4051. One class carries preset, text and voice chat, with ChatType choosing the kind
    /// and ChatID the preset entry.
    /// </summary>
    public class C2S_Request_Chat : Message
    {
        public C2S_Request_Chat()
        {
            msgID = 4051;
        }

        /**
		 *房间编码
		*/
        [FieldOrder(10)]
        private uint roomCode;
        /**
         *聊天类型
        */
        [FieldOrder(11)]
        private byte chatType;
        /**
         *预置聊天指定类型的第几个内容
        */
        [FieldOrder(12)]
        private byte chatID;
        /**
         *字符聊天信息
        */
        [FieldOrder(13)]
        private string textContent;
        /**
         *BufferSize
        */
        [FieldOrder(14)]
        private uint bufferSize;
        /**
         *语音聊天信息
        */
        [FieldOrder(15)]
        private List<byte> voiceContent = new List<byte>();

        /// <summary>  
        /// 房间编码  
        /// </summary>
        public uint RoomCode
        {
            get { return roomCode; }
            set { roomCode = value; }
        }
        /// <summary>  
        /// 聊天类型  
        /// </summary> 
        public byte ChatType
        {
            get { return chatType; }
            // ChatType and ChatID are independent bytes; nothing here checks that ChatID fits the
            // chosen type.
            set { chatType = value; }
        }
        /// <summary>  
        /// 预置聊天指定类型的第几个内容  
        /// </summary> 
        public byte ChatID
        {
            get { return chatID; }
            set { chatID = value; }
        }
        /// <summary>  
        /// 字符聊天信息  
        /// </summary> 
        public string TextContent
        {
            get { return textContent; }
            // TextContent has no initializer, so it is null, not empty, until set. This differs
            // from the string fields in the account messages.
            set { textContent = value; }
        }
        /// <summary>  
        /// BufferSize  
        /// </summary> 
        public uint BufferSize
        {
            get { return bufferSize; }
            // BufferSize is stored separately from VoiceContent, and nothing here keeps it equal
            // to VoiceContent.Count, so a sender sets both.
            set { bufferSize = value; }
        }
        /// <summary>  
        /// 语音聊天信息  
        /// </summary> 
        public List<byte> VoiceContent
        {
            get { return voiceContent; }
            // VoiceContent starts as an empty list. The setter replaces the reference, so
            // assigning null leaves it null.
            set { voiceContent = value; }
        }
    }
}
