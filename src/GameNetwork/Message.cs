/*
 * Defines the numeric vocabulary shared by the networking code: message identifiers in Msg_ID,
 * outcome and reason codes for room, game, login, account and activity requests, and small enums
 * for chat, props, suits, sex and server state. None of it has behaviour; each value is just an
 * integer, so inserting a member into an implicitly numbered enum shifts every later value and
 * changes the meaning of any number already stored or exchanged. The card play, reraise and
 * surrender results sit in the global namespace and everything else in GameNetwork. IMessage and
 * ReceiveMessageHandler give the shapes for stream serialization and for passing a received
 * Message on.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Declared outside GameNetwork, so it is used without that namespace; values are implicit, Success
/// at 0 and the five failures at 1 to 5, so any nonzero result is a failure.
/// </summary>
public enum PlayCard_Result
{
    PlayCard_Result_Success,                // 成功
    PlayCard_Result_Fail_Room_Not_Exist,    // 房间不存在
    PlayCard_Result_Fail_Player_Not_In,     // 请求玩家不是这个房间的玩家
    PlayCard_Result_Fail_Game_State_Error,  // 游戏状态错误
    PlayCard_Result_Fail_Turn_Error,        // 玩家行动顺序错误，没轮到这个人打牌
    PlayCard_Result_Fail_Card_Logic,        // 出牌错误 
};

/// <summary>
/// Laid out like PlayCard_Result and Surrender_Result with Success at 0, but value 2 here is
/// Room_Type_Error where the other two have Player_Not_In, so a number does not mean the same
/// failure across the three; Fail_Logic is 5.
/// </summary>
public enum Reraise_Result
{
    Reraise_Result_Success,                // 成功
    Reraise_Result_Fail_Room_Not_Exist,    // 房间不存在
    Reraise_Result_Fail_Room_Type_Error,   // 房间类型错误
    Reraise_Result_Fail_Game_State_Error,   // 这个状态不不允许加倍
    Reraise_Result_Fail_Turn_Error,        // 玩家行动顺序错误
    Reraise_Result_Fail_Logic,
};

/// <summary>
/// Numbered member for member like PlayCard_Result, 0 for success through 5, so the two compare by
/// value once cast, though they remain separate types.
/// </summary>
public enum Surrender_Result
{
    Surrender_Result_Success,                // 成功
    Surrender_Result_Fail_Room_Not_Exist,    // 房间不存在
    Surrender_Result_Fail_Player_Not_In,     // 这个房间没有这个人
    Surrender_Result_Fail_Game_State_Error,  // 游戏状态错误
    Surrender_Result_Fail_Turn_Error,        // 玩家行动顺序错误，没轮到这个人打牌
    Surrender_Result_Fail_Card_Logic,        // 逻辑错误原因 
};

namespace GameNetwork
{
    /// <summary>
    /// Any method taking one Message and returning nothing fits; as a delegate type, several such
    /// methods can be combined into one invocation list and run in the order they were added.
    /// </summary>
    public delegate void ReceiveMessageHandler(Message message);

    /// <summary>
    /// Numbered from 1, unlike Chat_Type which starts at 0, so default(ChatType) is 0 and matches
    /// no member.
    /// </summary>
    public enum ChatType
    {
        Chat_Text = 1,      // 文字
        Chat_Image = 2,
        Chat_Edit_Text = 3, // 编辑文字
        Chat_Voice = 4,     // 语音
    };

    /// <summary>
    /// Has Emoji where ChatType has Image and counts from 0; a cast between the two maps by number,
    /// not name, so ChatType.Chat_Image (2) becomes Chat_Type_Edit_Text and ChatType.Chat_Voice (4)
    /// becomes a value with no name.
    /// </summary>
    public enum Chat_Type
    {
        Chat_Type_Emoji,
        Chat_Type_Text,
        Chat_Type_Edit_Text,
        Chat_Type_Voice,
    };

    public enum Game_Type
    {
        Game_Type_RedThree = 1,
        /// <summary>
        /// Implicitly 2, one above Game_Type_RedThree; a game type added before it pushes this
        /// value up by one.
        /// </summary>
        Game_Type_Max,
    };

    /// <summary>
    /// Explicit values 1 to 3; 0 is not a member, so a field of this type left at its default
    /// matches none of them.
    /// </summary>
    public enum ActivityType
    {
        ActivityType_Sign = 1,               /*签到*/
        ActivityType_ShareFriends = 2,       /*分享给朋友*/
        ActivityType_ShareMoments = 3,       /*分享朋友圈*/
    };

    /// <summary>
    /// Starts at 1 like PropType; 0 names no member.
    /// </summary>
    public enum WinMoneyType
    {
        WinMoneyType_Score = 1,
        WinMoneyType_Money = 2,
    }

    /// <summary>
    /// Implicit values, so Normal is 0 and is what an uninitialized field holds; IOS_Verify is 1.
    /// </summary>
    public enum ServerState
    {
        ServerState_Normal,
        ServerState_IOS_Verify,
    }

    /// <summary>
    /// Money 1 and Diamond 2 carry the same numbers as Single_Type_Money and Single_Type_Diamond,
    /// though the types are separate and need a cast.
    /// </summary>
    public enum PropType
    {
        PropType_Money = 1,
        PropType_Diamond = 2,
    }

    /// <summary>
    /// Only 1 and 2 are named; default(Sex_Type) is 0, so a value never assigned matches neither
    /// member.
    /// </summary>
    public enum Sex_Type
    {
        Sex_Type_Male = 1,
        Sex_Type_Female = 2,
    }

    /// <summary>
    /// Six suits numbered 1 to 6, the two jokers taking 1 and 2 ahead of the four ordinary suits; 0
    /// names no suit.
    /// </summary>
    public enum CardSuit
    {
        Card_Suit_Joker_Red = 1,                        // 红王
        Card_Suit_Joker_Black = 2,                        // 黑王
        Card_Suit_Heart = 3,                        // 红桃
        Card_Suit_Diamond = 4,                        // 方片
        Card_Suit_Spade = 5,                        // 黑桃
        Card_Suit_Club = 6,                        // 梅花
    };

    /// <summary>
    /// Every member has an explicit value, so reordering lines leaves the numbers unchanged, but
    /// the compiler accepts two names with the same number without complaint, so a new ID has to be
    /// checked by hand against the whole list. Values sit in sparse blocks, for example 10 to 18,
    /// 150 to 155, 200 to 214, 300 to 316, 4000 to 4059 and 8000 to 8024.
    /// </summary>
    public enum Msg_ID
    {
        SYSTEM_NEW_LINK_ID = 10,                /*!< 连入服务器 */
        SYSTEM_CLOSE_LINK_ID = 11,  /*!< 断开服务器 */
        SYSTEM_RECONNECT_GM_LINK_ID = 12,               /*!< gm工具连接服务器出错重连 */
        SYSTEM_RECONNECT_LINK_ID = 13,  /*!< 服务器间出出错重连 */
        SYSTEM_SAFE_CLOSE_USER_ID = 14,         /*!< 服务器间通知安全关闭用户连接 */
        S2S_SERVER_REGIST_TYPE_ID = 15,
        S2S_DB_LIST_ID = 16,
        S2S_GS_LIST_ID = 17,
        S2S_ADD_NEW_GAMESERVER_ID = 18,

        C2S_REQUEST_CREATE_ACCOUNT_ID = 150,    /*!< 客户端请求创建账户 */
        GW2CS_REQUEST_CREATE_ACCOUNT_ID = 151,  /*!< 请求创建账户 */
        CS2DS_REQUEST_CREATE_ACCOUNT_ID = 152,  /*!< 向数据服务器请求创建账户 */
        DS2CS_RESPONSE_CREATE_ACCOUNT_ID = 153, /*!< 响应向数据服务器请求创建账户 */
        CS2GW_RESPONSE_CREATE_ROLE_ID = 154,    /*!< 响应请求创建账户 */
        S2C_RESPONSE_CREATE_ACCOUNT_ID = 155,   /*!< 响应客户端请求创建账户 */
        C2S_REQUEST_LOGIN_ID = 200,     /*!< 客户端请求账户登陆 */
        GW2CS_REQUEST_LOGIN_ID = 201,   /*!< 请求登陆账户 */
        CS2DS_REQUEST_VERIFY_ACCOUNT_ID = 202,  /*!< 向数据服务器请求验证账户 */
        DS2CS_RESPONSE_VERIFY_ROLE_ID = 203,    /*!< 响应向数据服务器请求验证账户 */
        CS2GW_RESPONSE_LOGIN_ID = 204,  /*!< 响应请求登陆账户 */
        GW2GS_REQUEST_LOAD_ROLE_ID = 205,       //1、查询角色数据
        GS2CS_REQUEST_VERIFY_ONLY_ROLE_ID = 206,        //2、验证角色数据
        /// <summary>
        /// This name has no _ID suffix, nor do CS2GS_REQUEST_KICK_ROLE and
        /// GS2CS_RESPONSE_KICK_ROLE, so a search on that suffix misses these three.
        /// </summary>
        CS2GS_RESPONSE_ONLY_ROLE = 207,
        GS2DS_REQUEST_LOAD_ROLE_ID = 208,       /*!< 请求读取角色 */
        DS2GS_RESPONSE_ROLE_INFO_ID = 209,      /*!< 响应请求读取角色 */
        S2C_RESPONSE_ROLE_BASE_INFO_ID = 210,   /*!< 响应客户端请求角色基础信息协议 */
        S2C_RESPONSE_ROLE_FRIEND_REQUEST_ID = 211,      /*!< 响应客户端请求角色好友请求信息协议 */
        S2C_RESPONSE_ROLE_FRIEND_ID = 212,      /*!< 响应客户端请求角色好友信息协议 */
        S2C_RESPONSE_ROLE_MAIL_ID = 213,        /*!< 响应客户端请求角色邮件信息协议 */
        S2C_RESPONSE_ROLE_LAST_ID = 214,        /*!< 响应客户端请求角色其他信息协议 */
        GS2GW_RESPONSE_CREATE_USER_ID = 300,    /*!< 响应创建用户 */
        S2C_RESPONSE_LOGIN_ID = 301,    /*!< 响应客户端请求账户登陆 */
        CS2GS_REQUEST_KICK_ROLE = 302,  /*!< 请求踢角色下线(顶号) */
        GS2CS_RESPONSE_KICK_ROLE = 303, /*!< 响应请求踢角色下线 */
        GS2CS_REQUEST_USER_OFFLINE_ID = 304,    /*!< 请求用户下线 */
        GW2GS_REQUEST_FREE_USER_ID = 305,       /*!< 请求释放用户 */
        GS2GW_REQUEST_FREE_USER_ID = 306,       /*!< 响应释放用户 */
        S2C_UPDATE_PLATFORM_CHARGE_ID = 307,    /*!< 请求平台用户充值 */
        GS2CS_UPDATE_ONLINE_NUM_ID = 308,       /*管理服  在线人数 */
        S2C_ANNOUNCEMENT_ID = 309,              /*广播*/
        GS2DS_SAVE_ROLE_INFO_BEFORE_QUIT_ID = 310,      /*!< 角色离开前保存最后的信息 */
        GS2DS_SAVE_ROLE_AS_FRIEND_INFO_BEFORE_QUIT_ID = 311,    /*!< 角色离开前保存最后的信息 */
        GS2DS_SAVE_KEY_DATA_ID = 312,           /*!< 角色保存角色的关键数据,将马上离开 */
        GS2DS_CLEAR_ROOM_INFO_ID = 313,                 /*!< 进行网络清理工作*/
        GS2DS_UPDATE_LOGIN_INFO_ID = 314,   /*!< 保存用户的登陆信息*/
        S2C_VERIFY_ROLE_DATA_REENTER_ID = 315,  /*!< 角色数据库验证冲突,客户端需要断开重新发送验证请求*/
        C2S_REFRESH_ROLE_DATA_AFTER_VERIFY_ID = 316,     /*!< 验证角色数据后再刷新角色数据 最大上限到600*/
        C2S_REQUEST_PAUSE_ID = 600,                       /*!< 客户端通知服务器暂停计时 */
        C2S_REQUEST_ACTIVE_ID = 601,                       /*!< 客户端通知服务器激活计时 */
        C2S_REQUEST_QUIT_ID = 602,                       /*!< 客户端通知服务器退出游戏 */
        GS2DS_VERIFY_TICK_ID = 603,                   /* 游戏服务器协议校验数据协议*/
        S2C_RESPONSE_ACT_FAIL_ID = 604,                       /*!< 响应请求失败协议 */
        CS2DS_SEND_SYSTEM_MAIL_ID = 605,        /*!< 中心服 系统邮件*/
        CS2ST_ONLINE_NUMBER_ID = 1000,  /*!< 向统计服务器发送统计人数 */
        SYSTEM_REQUEST_SHUTDOWN_COMMAND_ID = 1600,      /*!< 系统请求关闭命令 */
        SYSTEM_SHUTDOWN_ALLSERVER_NOW_COMMAND_ID = 1601,        /*!< 系统马上关闭所有服务器命令 */
        SYSTEM_ANNOUNCEMENT_COMMAND_ID = 1602,  /*!< 公告命令 */
        CS2DS_REQUEST_ROLE_BY_ACCOUNT_FROM_PLATFORM_ID = 1603,  /*!< to ds/cs 通过平台账号ID查找角色是否存在 */
        DS2CS_RESPONSE_ROLE_BY_ACCOUNT_FROM_PLATFORM_ID = 1604, /*!< ds/cs to cs 响应通过平台账号ID查找角色是否存在 */
        CS2GS_REQUEST_PLATFORM_CHARGE_CARD_ID = 1605,   /*!< to ds/cs 充值角色 */
        GS2CS_RESPONSE_PLATFORM_USER_OFFLINE_CHARGE_CARD_ID = 1606,     /*!< ds/cs to cs 响应admin系统充值角色 */
        CS2GS_SEND_PRIVATE_ANNOUNCE_ID = 1607,
        CS2GS_PLATFORM_KICK_USER_ID = 1608,              /*!< 踢某一玩家下线 */
        CS2DS_PLATFORM_CLOSE_USER_ID = 1609,             /*!< 踢某一玩家下线 */
        CS2GW_PLATFORM_LOAD_MD5_ID = 1610,              /*!< cs to ds 通知gateway服务器打开dll*/
        CS2DS_PLATFORM_LOAD_CFG_ID = 1611,                /*!< cs to ds 游戏服务器协议配置协议*/
        CS2GS_REQUEST_PLATFORM_CHARGE_MONEY_ID = 1612,   /*!< to ds/cs 充值角色 */
        GS2CS_RESPONSE_PLATFORM_USER_OFFLINE_CHARGE_MONEY_ID = 1613,     /*!< ds/cs to cs 响应admin系统充值角色 */
        P2S_REQUEST_OPERATE_COMMAND_ID = 3000,  /*!< 中控请求命令 */
        S2P_RESPONSE_OPERATE_COMMAND_ID = 3001, /*!< 中控响应命令 */
        C2S_GM_COMMAND_ID = 3500,       /*!< GM命令 */
        C2S_HEARTBEAT_ID = 3600,        /*!< 客户端请求心跳 */
        S2C_HEARTBEAT_ID = 3601,        /*!< 服务器响应心跳 */
        C2S_REQUEST_SERVER_STATE_ID = 3602,
        S2C_RESPONSE_SERVER_STATE_ID = 3603,
        /// <summary>
        /// This block runs without gaps from 4000 to 4059, so the next free number in it is 4060,
        /// well below the 6000 block.
        /// </summary>
        C2S_REQUEST_CREATE_ROOM_ID = 4000,         /*!< 请求创建房间 */
        GS2DS_REQUEST_CREATE_ROOM_ID = 4001,           /*!< 向数据服务器请求创建房间 */
        DS2GS_RESPONSE_CREATE_ROOM_ID = 4002,          /*!< 向数据服务器请求创建房间回复 */
        S2C_RESPONSE_CREATE_ROOM_ID = 4003,               /*!< 响应请求创建房间 */
        C2S_REQUEST_DISMISS_ROOM_ID = 4004,                /*!< 请求解散房间 */
        S2C_NOTIFY_DISMISS_ROOM_ID = 4005,
        S2C_RESPONSE_DISMISS_ROOM_ID = 4006,
        GS2DS_REQUEST_UPDATE_ROOM_ID = 4007,               /*!< 向数据服务器请求更新房间信息 */
        C2S_REQUEST_JOIN_ROOM_ID = 4008,      /*!< 客户端请求进入房间 */
        S2C_RESPONSE_JOIN_ROOM_ID = 4009,       /*!< 响应请求进房间 */
        S2C_NOTIFY_PLAYER_JOIN_ID = 4010,      /*!< 通知其他客户端有玩家进入房间 */
        S2C_SEND_ROOM_INFO_ID = 4011,      /*!< 通知客户端 发送当前选择的玩法 */
        S2C_SEND_ROOM_PLAYERS_ID = 4012,        /*!< 通知客户端进入房间登陆游戏人员 */
        C2S_REQUEST_LEAVE_ROOM_ID = 4013,      /*!< 客户端请求离开房间 */
        S2C_RESPONSE_LEAVE_ROOM_ID = 4014,     /*!< 客户端响应离开房间 */
        S2C_NOTIFY_PLAYER_LEAVE_ROOM_ID = 4015,      /*!< 通知客户端，玩家离开房间 */
        C2S_REQUEST_GAME_READY_ID = 4016,      /*!< 客户端通知玩家准备开始游戏 */
        S2C_RESPONSE_GAME_READY_ID = 4017,     /*!< 客户端响应玩家准备开始游戏 */
        S2C_NOTIFY_PLAYER_ROOM_READY_ID = 4018,      /*!< 通知客户端，玩家已经准备开始游戏 */
        S2C_NOTIFY_CAN_START_GAME_ID = 4019,     /*!< 通知可以开始游戏 */
        C2S_REQUEST_ROOM_GAME_START_ID = 4020,      /*!<客户端请求开始游戏 */
        S2C_NOTIFY_ROOM_GAME_START_ID = 4021,      /*!< 通知房间所有玩家游戏开始 */
        S2C_RESPONSE_ROOM_GAME_START_ID = 4022,      /*!<客户端响应开始游戏 */
        S2C_SEND_HAND_CARD_ID = 4023,      /*!< 通知玩家，拿到自己牌 */
        S2C_SEND_HEART5_DIAMOND3_ID = 4024,     /*!< 通知玩家， 谁拿到红5或方块3 */
        S2C_NOTIFY_PLAYER_RERAISE_ID = 4025,       /* 通知玩家，想家倍场 */
        C2S_REQUEST_PLAYER_RERAISE_ID = 4026,       /* 客户端请求加倍 */
        S2C_NOTIFY_OTHER_RERAISE_ID = 4027,        /* 通知其他客户端，玩家A加倍 */
        S2C_RESPONSE_PLAYER_RERAISE_ID = 4028,        /* 客户端响应请求加倍 */
        S2C_NOTIFY_PLAY_CARD_ID = 4029,         /* 通知玩家，自己出牌 */
        C2S_REQUEST_PLAY_CARD_ID = 4030,        /* 客户端请求出牌 */
        S2C_NOTIFY_OTHER_PLAY_CARD_ID = 4031,       /* 通知其他玩家，玩家A出牌 */
        S2C_RESPONSE_PLAY_CARD_ID = 4032,          /* 客户端响应请求出牌 */
        S2C_NOTIFY_HEART_3_OUT_ID = 4033,       /* 通知房间内玩家，红桃3出牌了 */
        S2C_NOTIFY_PLAYER_WITHOUT_HAND_CARD_ID = 4034,      /* 通知房间内玩家， 玩家打完牌 */
        S2C_SEND_GAME_RESULT_ID = 4035,             /* 客户端发送服务端返回的游戏结果 */
        S2C_NOTIFY_PLAYER_OFFLINE_ID = 4036,            /*通知客户端， 玩家掉线*/
        S2C_NOTIFY_PLAYER_ONLINE_ID = 4037,                    /*通知客户端， 玩家上线*/
        S2C_SEND_ROOM_END_ID = 4038,            /*通知客户端， 房间结束*/
        C2S_REQUEST_RE_IN_ROOM_ID = 4039,                    /*请求再次进入房间*/
        S2C_RESPONSE_RE_IN_ROOM_ID = 4040,                     /*响应再次进入房间*/
        C2S_REQUEST_RE_IN_GAME_ID = 4041,                       /*!<客户端请求再次进入游戏 */
        S2C_RESPONSE_RE_IN_GAME_ID = 4042,                        /*!<客户端响应再次进入游戏 */
        S2C_SEND_RELOGIN_GAME_INFO_ID = 4043,       /* 将再次进入游戏的信息发送给客户端 */
        C2S_REQUEST_JOIN_GOLD_ROOM_ID = 4044,      /*!< 客户端请求进入goldRoom */
        S2C_RESPONSE_JOIN_GOLD_ROOM_ID = 4045,       /*!< 响应请求进goldRoom */
        C2S_REQUEST_CREATE_ROOM_RECORD_ID = 4046, /* 服务器发送房间的记录信息 */
        S2C_RESPONSE_CREATE_ROOM_RECORD_ID = 4047,       /* 客户端响应 */
        GS2DS_REQUEST_CREATE_ROOM_RECORD_ID = 4048, /* 数据服务器发送房间的记录信息 */
        DS2GS_RESPONSE_CREATE_ROOM_RECORD_ID = 4049,       /* 数据服务器响应 */
        GS2DS_SAVE_ROOM_PLAYER_INFO_ID = 4050,    /*保存玩家目前赢取，输掉的金钱数量*/
        C2S_REQUEST_CHAT_ID = 4051,    //聊天
        S2C_NOTIFY_CHAT_ID = 4052,
        C2S_REQUEST_ROLE_CREATE_ROOM_ID = 4053,    /*创建房间*/
        S2C_RESPONSE_ROLE_CREATE_ROOM_ID = 4054,
        S2C_SEND_DISMISS_ROOM_VOTE_ID = 4055,    /*通知客户端发起解散房间*/
        C2S_DISMISS_ROOM_VOTE_RESULT_ID = 4056,     /* 客户端投票 */
        S2C_DISMISS_ROOM_VOTE_FANAL_RESULT_ID = 4057,
        C2S_REQUEST_SURRENDER_ID = 4058,    /*再非加倍命令不会0下， 可以投降*/
        S2C_RESPONSE_SURRENDER_ID = 4059,       /* 客户端响应请求投降 */
        /// <summary>
        /// The jump from 4059 to 6000 leaves 4060 to 5999 unassigned.
        /// </summary>
        S2C_REFRESH_SINGLE_ROLE_DATA_ID = 6000,    /*!< 响应刷新单个角色数据 */
        S2C_REFRESH_LEVEL_ID = 6001,           /*!< 通知刷新角色级别 */
        S2C_NOTIFY_FUNC_TAG_ID = 6002,              /*!< 通知修改角色功能标记 */
        /// <summary>
        /// This block runs from 8000 to 8024 without gaps; the next block starts at 8500, leaving
        /// 8025 to 8499 unassigned.
        /// </summary>
        C2S_REQUEST_ADD_FRIEND_ID = 8000,   /*!< 客户端请求添加好友信息协议 */
        GS2DS_REQUEST_ADD_FRIEND_REQUEST_ID = 8001,   /*!< 向数据服务器请求添加好友请求 */
        DS2GS_RESPONSE_ADD_FRIEND_REQUEST_ID = 8002,          /*!< 响应向数据服务器请求添加好友请求 */
        S2C_ADD_FRIEND_REQUEST_ID = 8003,      /*!<  响应客户端请求添加好友信息协议 */
        GS2DS_DELETE_FRIEND_DELAY_REQUEST_ID = 8004,      /*!<  游戏数据库请求添加角色的延迟好友删除信息 */
        C2S_REQUEST_REPLY_ADD_FRIEND_ID = 8005,      /*!< 客户端请求答复好友添加请求信息协议 */
        GS2DS_REQUEST_REPLY_ADD_FRIEND_ID = 8006,       /*!< 向数据服务器请求添加好友请求 */
        DS2GS_RESPONSE_REPLY_ADD_FRIEND_ID = 8007,     /*!< 响应向数据服务器请求添加好友请求 */
        S2C_RESPONSE_REPLY_ADD_FRIEND_ID = 8008,   /*!<  响应客户端请求添加好友信息协议 */
        C2S_REQUEST_SEARCH_ROLE_ONLINE_BY_ROLEID_ID = 8009,         /*!< 客户端请求添加好友信息协议 */
        S2C_RESPONSE_SEARCH_ROLE_ONLINE_ID = 8010,   /*!<  响应客户端请求添加好友信息协议 */
        C2S_REQUEST_DELETE_FRIEND_ID = 8011,   /*!< 客户端请求删除好友信息协议 */
        GS2DS_REQUEST_DELETE_FRIEND_ID = 8012,       /*!< 向数据服务器请求删除好友 */
        S2C_RESPONSE_DELETE_FRIEND_ID = 8013,   /*!<  响应客户端请求删除好友信息协议 */
        C2S_REQUEST_LOCKED_FRIEND_ID = 8014,   /*!< 客户端请求锁定好友信息协议 */
        C2S_REQUEST_UNLOCKED_FRIEND_ID = 8015,   /*!< 客户端请求解锁好友信息协议 */
        C2S_REQUEST_RANDOM_FRIEND_ID = 8016,   /*!< 客户端请求随机列表好友信息协议 */
        S2C_RESPONSE_RANDOM_FRIEND_ID = 8017,   /*!<  响应客户端请求随机列表好友信息协议 */
        DS2GS_NOTIFY_FRIEND_FAIL_ID = 8018,   /*!< 通知游戏服务器操作好友失败 */
        GS2DS_ADD_FRIENDSHIP_TO_FRIEND_ID = 8019,    /*!< 游戏服务器通知数据服务器添加好友友谊值 */
        C2S_REQUEST_REFRESH_FRIEND_DETAIL_ID = 8020,     /*!< 客户端请求刷新角色信息协议 */
        GS2DS_REFRESH_FRIEND_DETAIL_ID = 8021,     /*!< 向数据服务器请求刷新角色信息请求 */
        DS2GS_REFRESH_FRIEND_DETAIL_ID = 8022,    /*!< 响应向数据服务器请求刷新角色信息 */
        S2C_NOTIFY_FRIEND_DATA_ID = 8023,       /*!<  通知修改角色信息协议 */
        GS2DS_SAVE_FRIEND_DATA_NEED_ID = 8024,    /*!< 向数据服务器请求保存角色信息请求 主要考虑到好友的上线和下线和数据更新同步 */
        C2S_SEND_MAIL_ID = 8500,    /*!< 客户端请求发送邮件 */
        GS2DS_SEND_USER_MAIL_ID = 8501,    /*!< 游戏服务器通知数据服务器保存邮件 */
        DS2GS_RESPONSE_MAIL_ID = 8502,    /*!< 数据服务器响应游戏服务器保存邮件 */
        S2C_ADD_MAIL_ID = 8503,    /*!< 响应客户端请求新邮件 */
        C2S_OPEN_MAIL_ID = 8504,    /*!< 客户端请求打开邮件 */
        C2S_DELETE_MAIL_ID = 8505,    /*!< 客户端请求删除邮件 */
        S2C_DELETE_MAIL_ID = 8506,    /*!< 响应客户端请求删除邮件 */
        GS2DS_DELETE_MAIL_ID = 8507,    /*!< 游戏服务器通知数据服务器删除邮件 */
        GS2DS_SAVE_MAIL_DATA_NEED_ID = 8508,    /*!< 向数据服务器请求保存邮件信息请求 */
        GS2DS_SEND_SYS_MAIL_ID = 8509,        /*!< 游戏服务器通知数据服务器保存系统邮件 */
        C2S_REQUEST_ACTIVITY_ID = 9000,       /*!<  活动请求协议 */
        S2C_RESPONSE_ACTIVITY_ID = 9001,      /*!<  活动 响应客户端请求活动信息*/
        /// <summary>
        /// Equals one above the largest ID, 9001, so an array indexed directly by Msg_ID needs this
        /// many elements; an ID given 9002 would share this number.
        /// </summary>
        MSG_ID_MAX = 9002,                            /*!< 可发送消息累积 */
    };

    /// <summary>
    /// Implicit 0 to 2; a field left at its default reads as Leave_Room_Reason_Leave.
    /// </summary>
    public enum Leave_Room_Reason
    {
        Leave_Room_Reason_Leave,        //  正常离开
        Leave_Room_Reason_Quit_Game,    // 直接退出游戏
        Leave_Room_Reason_Kick,        // 踢出
    };

    /// <summary>
    /// Success is 0 and the four failures are 1 to 4, so success is a comparison with zero.
    /// </summary>
    public enum Join_Room_Result
    {
        Join_Room_Result_Success,               // 进入房间成功
        Join_Room_Result_Fail_Not_Exist,        // 房间不存在
        Join_Room_Result_Fail_Full,             // 房间满员
        Join_Room_Result_Fail_Have_In,          // 玩家已经在这个房间
        Join_Room_Result_Fail_In_Other_Room,          //  在其他房间
    };

    /// <summary>
    /// Success 0, six failures 1 to 6; value 1 is Fail_In_Other_Room here but Fail_Not_Exist in
    /// Join_Room_Result, so the two results cannot share one lookup by number.
    /// </summary>
    public enum Join_Gold_Room_Result
    {
        Join_Gold_Room_Result_Success,               // 进入房间成功
        Join_Gold_Room_Result_Fail_In_Other_Room,   //  已经在游戏中了
        Join_Gold_Room_Result_Fail_Money_Not_Enough, // 余额不足
        Join_Gold_Room_Result_Fail_Robot_Can_Not_Create_Room, // 机器人不允许创建房间
        Join_Gold_Room_Result_Fail_All_Robot,       //全部为机器人
        Join_Gold_Room_Result_Fail_Server_Room_Max,     //房间已经超过了设计的最大值
        Join_Gold_Room_Result_Fail_Not_Need_Robot,   //不需要添加机器人
    };

    /// <summary>
    /// Two values, 0 and 1, both report success; a success check must accept both, because testing
    /// for 0 alone treats Room_Dismiss_Result_Success_Without_Diamond as a failure. The failures
    /// are 2 to 4.
    /// </summary>
    public enum Room_Dismiss_Result
    {
        Room_Dismiss_Result_Success_Back_Diamond,       // 成功 归还钻石
        Room_Dismiss_Result_Success_Without_Diamond,       // 成功 不归还钻石
        Room_Dismiss_Result_Role_Not_Same,              // 本角色不是创建者
        Room_Dismiss_Result_Using,              // 正在使用中
        Room_Dismiss_Result_Closed,        // 房间已经关闭
    };

    /// <summary>
    /// Success 0, failures 1 to 3 in declaration order.
    /// </summary>
    public enum Leave_Room_Result
    {
        Leave_Room_Result_Success,
        Leave_Room_Result_Fail_Room_Not_Exist,
        Leave_Room_Result_Fail_Player_Not_In_Room,
        Leave_Room_Result_Fail_Game_Started,
    };

    /// <summary>
    /// Shares its first three numbers with Leave_Room_Result: 0 success, 1 room not existing, 2
    /// player not in room.
    /// </summary>
    public enum Player_Ready_Result
    {
        Player_Ready_Result_Success,
        Player_Ready_Result_Fail_Room_Not_Exist,
        Player_Ready_Result_Fail_Player_Not_In_Room,
    };

    /// <summary>
    /// Value 2 is Fail_Role_Error here, not the player-not-in-room code it is in the two enums
    /// above; Fail_Not_Full is 3.
    /// </summary>
    public enum Start_Game_Result
    {
        Start_Game_Result_Success,
        Start_Game_Result_Fail_Room_Not_Exist,
        Start_Game_Result_Fail_Role_Error,
        Start_Game_Result_Fail_Not_Full,
    };

    /// <summary>
    /// Values 0 to 3 in declaration order with Room_State_Max at 4; Room_Record_State takes its
    /// numbers from three of these, so renumbering here changes that enum too.
    /// </summary>
    public enum Room_State
    {
        Room_State_Created,     // 创建房间成功，客户端没有消息请求进入房间
        Room_State_Not_Empty,     // 客户端收到创建成功消息后，发消息请求进房间，有客户端进房间，则变为非空房间
        Room_State_Used,            // 房间里有人开始游戏
        Room_State_Close,      // 游戏结束后，房间变为关闭状态，1秒后删除对象，  关闭状态的房间，收到玩家请求进入房间的消息，返回请求失败
        Room_State_Max,
    };

    /// <summary>
    /// Borrows Room_State's numbers: None 0, Gaming 2, Dismissed 3. A cast from Room_State keeps
    /// the number, so Room_State_Not_Empty (1) and Room_State_Max (4) become values with no name
    /// here.
    /// </summary>
    public enum Room_Record_State
    {
        Room_Record_State_None = Room_State.Room_State_Created,
        Room_Record_State_Gaming = Room_State.Room_State_Used,
        Room_Record_State_Dismissed = Room_State.Room_State_Close,
    };

    /// <summary>
    /// eNormalLogin is 0 and so the default; eReconnectLogin is 1.
    /// </summary>
    public enum Login_Type
    {
        eNormalLogin,
        eReconnectLogin,
    };

    /// <summary>
    /// With no access modifier inside a namespace this enum is internal to the assembly. Unlike
    /// most result enums here, success is 1 and 0 is eCreateAccoutNone, so a zero result does not
    /// mean success; eCreateAccoutMax is 6.
    /// </summary>
    enum eCreate_Accout_Error
    {
        eCreateAccoutNone,
        eCreateAccoutSuccess,
        eCreateAccout_Invaild,
        eCreateAccout_Has_Exist,
        eCreateAccoutServer_Has_Full,
        eCreateAccout_Name_Exist,
        eCreateAccoutMax
    };

    /// <summary>
    /// Also internal; success is 0 and the eight errors run 1 to 8.
    /// </summary>
    enum Login_Error_Info
    {
        E_Login_Success,
        E_Login_Accout_Error,
        E_Login_Password_Error,
        E_Login_Role_Not_Exist,
        E_Login_Role_ServerFull,
        E_Login_Version_No_Same,
        E_Login_Closed,
        E_Login_Res_Md5_Fail,
        E_Login_Accout_Error_Need_Create_Manual,
    };

    /// <summary>
    /// None is 0, so a vote value left at its default reads as None rather than as agree or deny.
    /// </summary>
    public enum Room_Dismiss_Vote_State
    {
        Room_Dismiss_Vote_State_None,
        Room_Dismiss_Vote_State_Agree,
        Room_Dismiss_Vote_State_Deny,
    };

    /// <summary>
    /// Starts at 1; Single_Type_Max is 3, one above Single_Type_Diamond.
    /// </summary>
    public enum Single_Role_Data_Type
    {
        Single_Type_Money = 1,           /*!< 刷新角色金币 */
        Single_Type_Diamond = 2,           
        Single_Type_Max,
    };

    public enum Re_In_Room_Result
    {
        Re_In_Room_Result_Success,          // 成功
        Re_In_Room_Result_Fail_Room_Not_Exist,       // 失败， 房间不存在
        Re_In_Room_Result_Fail_Player_Not_In,       //玩家不在房间里面
    };

    /// <summary>
    /// Like Re_In_Room_Result, success is 0 and 1 is a room that does not exist, but 2 here is
    /// Fail_Game_Not_Exist where that enum has Fail_Player_Not_In.
    /// </summary>
    public enum Re_In_Game_Result
    {
        Re_In_Game_Result_Success,          // 成功
        Re_In_Game_Result_Fail_Room_Not_Exist,       // 失败， 房间不存在
        Re_In_Game_Result_Fail_Game_Not_Exist,
    };
    public enum Room_Create_Result
    {
        /// <summary>
        /// Success is pinned to 0 explicitly, the five failures follow at 1 to 5, and
        /// Room_Create_Result_Max becomes 6, the count of the values before it.
        /// </summary>
        Room_Create_Result_Success = 0,                         //创建房间成功
        Room_Create_Result_Fail_Role_Room_Max,                 //角色已拥有最大的创建房间数
        Room_Create_Result_Fail_Role_Diamond,                 //角色 钻石不够
        Room_Create_Result_Fail_Server_Room_Max,             //游戏服务器已经达到最大创建房间数了
        Room_Create_Result_Fail_Data_Server,                 // 数据服务器错误
        Room_Create_Result_Fail_In_Other_Room,   //  在其他房间模式
        Room_Create_Result_Max,                               //创建房间结果 答复类型数量
    };

    /// <summary>
    /// Implicit 0 to 2, so a default reason reads as Room_Dismiss_Reason_Normal.
    /// </summary>
    public enum Room_Dismiss_Reason
    {
        Room_Dismiss_Reason_Normal,                       //正常解散
        Room_Dismiss_Reason_Time_Out,                       //超时解散
        Room_Dismiss_Reason_Create_Fail,                       //创建失败 解散
    };

    // 活动领取返回
    public enum ActivityRequestResult
    {
        /// <summary>
        /// Every value is explicit, 0 to 2, so inserting a member elsewhere in the list cannot
        /// shift these numbers.
        /// </summary>
        ActivityRequestResult_Success = 0,          // 成功领取
        ActivityRequestResult_Fail_Twice = 1,       //重复领取
        ActivityRequestResult_Type_Error = 2,       //类型错误
    };


    /// <summary>
    /// With no access modifier this interface is internal, so only code in this assembly can
    /// implement it. An implementer writes its data into a MemoryStream and reads it back from one,
    /// so the read has to consume the data in the same order the write produced it, or values land
    /// in the wrong places.
    /// </summary>
    interface IMessage
    {
        void WriteToStream(System.IO.MemoryStream stream);

        /// <summary>
        /// The offset is a long, the same type as MemoryStream.Position and Length, so a position
        /// can be passed in without a cast.
        /// </summary>
        void ReadFromStream(System.IO.MemoryStream stream, long offset);
    }
}
