/*
 * Builds the client's outgoing protocol requests. Each static method creates one message object,
 * copies its arguments into it and adds some client-side values itself, such as RootData.Ver,
 * PlayerInfo.RoleID or the default adapter's physical address. It then passes the message with the
 * optional reply callback to Network.Instance.SendMessage. The methods share no state and keep
 * nothing between calls. Room-scoped requests carry only the room code the caller supplies.
 */
using System.Collections.Generic;
using GameNetwork;
using ProtoBuf;
using System;

#region MessageHandle

/// <summary>
/// Static builders for client-to-server requests; each fills one request message and hands it to
/// Network.Instance.SendMessage with the optional reply callback.
/// </summary>
public class QueryAssmbly
{
	/// <summary>
	/// Sends a login request. The password and channel UUID go out as given, while the client
	/// version and physical address are read here rather than passed in.
	/// </summary>
	public static void C2S_Login(GameNetwork.Login_Type type, string password, string UUID, string site, GameNetwork.ReceiveMessageHandler callback = null)
	{
		C2S_Request_Login value = new C2S_Request_Login();
		// The login type enum is narrowed to the ushort wire field.
		value.RequestInfoBit   = (ushort)type;
		value.Site             = site;
		value.ClientVersion    = RootData.Ver;
		value.Password         = password;
		value.SiteChannelUuid  = UUID;
        value.PhysicAddress    = NetworkInfo.GetDefaultAdapterPhysicalAddress();
        value.Md5Code          = "CLIENT_MD5_CODE_PLACEHOLDER";
		Network.Instance.SendMessage(value, callback);
	}

	/// <summary>
	/// Account creation carries the same client-side fields as login plus profile data, and two of
	/// its inputs are normalised before sending.
	/// </summary>
	public static void C2S_Create_Accout(string nick_name, string password, string UUID, string headUrl, byte gender, string site, GameNetwork.ReceiveMessageHandler callback = null)
	{
		C2S_Request_Create_Account value = new C2S_Request_Create_Account();
		value.NickName        = nick_name;
		value.Password        = password;
		// A gender of 0 is sent as 1, so the server never receives 0. For example, 0 becomes 1 and
		// 2 stays 2.
		value.Gender          = gender == 0 ? (byte)1 : gender;
		value.PhysicAddress   = NetworkInfo.GetDefaultAdapterPhysicalAddress();
		value.Site            = site;
		value.ClientVersion   = RootData.Ver;
		value.SiteChannelUuid = UUID;
		// An empty or null headUrl becomes the literal "default", the same value
		// DownLoadPlayerIconByUrl treats as "use the bundled icon for this gender".
		value.HeadUrl         = (string.IsNullOrEmpty(headUrl)) ? "default" : headUrl; 
        value.Md5Code         = "CLIENT_MD5_CODE_PLACEHOLDER";
		Network.Instance.SendMessage(value, callback);
	}

	/// <summary>
	/// Room settings go inside a nested Room_Basic_Info. The creator is always the local
	/// PlayerInfo.RoleID, even when is_help marks the room as created for others.
	/// </summary>
	public static void C2S_Create_Room(bool is_help, GameNetwork.Game_Type game_type, int player_num, int game_num, bool ShowOtherHandCardNum, bool isDouble, GameNetwork.ReceiveMessageHandler callback = null)
	{
		C2S_Request_Create_Room value = new C2S_Request_Create_Room();
		Room_Basic_Info info          = new Room_Basic_Info();
		info.CreateRoleID             = PlayerInfo.RoleID;
		info.IsCreateForOthers        = is_help;
		info.GameType                 = (byte)game_type;
		// The int counts are narrowed to byte, keeping only the low 8 bits, so callers must stay
		// within 0–255. For example, 300 would arrive as 44.
		info.PlayerNum                = (byte)player_num;
		info.GameNum                  = (byte)game_num;
		info.ShowOtherHandCardNum     = ShowOtherHandCardNum;
		// Scoring is always switched on here; no parameter controls it.
		info.IsScore                  = true;
		info.IsBombDouble             = isDouble;
		value.BasicInfo               = info;
		Network.Instance.SendMessage(value, callback);
	}

	public static void C2S_Dismiss_Room(Room_Dismiss_Reason reason, uint room_code, GameNetwork.ReceiveMessageHandler callback = null)
	{
		// Unlike the leave request, a dismiss request also names the requesting role through
		// PlayerInfo.RoleID.
		C2S_Request_Dismiss_Room value = new C2S_Request_Dismiss_Room();
		value.RoleID = PlayerInfo.RoleID;
		value.RoomCode = room_code;
		value.Reason = (byte)reason;
		Network.Instance.SendMessage(value, callback);
	}

	public static void C2S_Leave_Room(uint room_code, Leave_Room_Reason reason, GameNetwork.ReceiveMessageHandler callback = null)
	{
		C2S_Request_Leave_Room value = new C2S_Request_Leave_Room();
		value.RoomCode = room_code;
		value.Reason = (byte)reason;
		Network.Instance.SendMessage(value, callback);
	}

	public static void C2S_Join_Room(uint room_code, GameNetwork.ReceiveMessageHandler callback = null)
	{
		C2S_Request_Join_Room value = new C2S_Request_Join_Room();
		value.RoomCode = room_code;
		Network.Instance.SendMessage(value, callback);
	}

	public static void C2S_Room_Ready(uint room_code, GameNetwork.ReceiveMessageHandler callback = null)
	{
		C2S_Request_Game_Ready value = new C2S_Request_Game_Ready();
		value.RoomCode = room_code;
		Network.Instance.SendMessage(value, callback);
	}

	public static void C2S__Room_Game_Start(uint room_code, GameNetwork.ReceiveMessageHandler callback = null)
	{
		C2S_Request_Room_Game_Start value = new C2S_Request_Room_Game_Start();
		value.RoomCode = room_code;
		Network.Instance.SendMessage(value, callback);
	}

	public static void C2S_Player_Reraise(uint room_code, byte reraise_num, List<byte> reraise_cards, GameNetwork.ReceiveMessageHandler callback = null)
	{
		C2S_Request_Player_Reraise value = new C2S_Request_Player_Reraise();
		// The reraise info is stamped with the local PlayerInfo.RoleID, whereas C2S_Play_Card
		// takes its role id from the caller.
		ReraiseInfoWithRoleID info     = new ReraiseInfoWithRoleID();
		info.ReraiseNum                = reraise_num;
		info.ReraiseCards              = reraise_cards;
		info.RoleID                    = PlayerInfo.RoleID;
		value.RoomCode                 = room_code;
		value.ReraiseInfo              = info;
		Network.Instance.SendMessage(value, callback);
	}

	public static void C2S_Play_Card(uint room_code, uint role_id, List<byte> play_cards, GameNetwork.ReceiveMessageHandler callback = null)
	{
		C2S_Request_Play_Card value = new C2S_Request_Play_Card();
		// The role id comes from the role_id argument rather than from PlayerInfo, unlike the
		// reraise request.
		PlayCard_Info info          = new PlayCard_Info();
		info.RoleID                 = role_id;
		info.PlayCards              = play_cards;
		value.RoomCode              = room_code;
		value.PlayCardInfo          = info;
		Network.Instance.SendMessage(value, callback);
	}

	public static void C2S_Re_In_Room(uint room_code,GameNetwork.ReceiveMessageHandler callback = null)
	{
		C2S_Request_Re_In_Room value = new C2S_Request_Re_In_Room();
		value.RoomCode = room_code;
		Network.Instance.SendMessage(value, callback);
	}

	public static void C2S_Re_In_Game(uint room_code, GameNetwork.ReceiveMessageHandler callback = null)
	{
		C2S_Request_Re_In_Game value = new C2S_Request_Re_In_Game();
		value.RoomCode = room_code;
		Network.Instance.SendMessage(value, callback);
	}

	public static void C2S_Chat(uint room_code, ChatType chat_type, byte chat_id, string textContent, byte[] voiceContent, GameNetwork.ReceiveMessageHandler callback = null)
	{
        // voiceContent must not be null, because the List<byte> constructor throws on null;
        // text-only chat needs an empty array. BufferSize then equals the voice byte count, so a
        // 0-length array sends BufferSize 0.
        List<byte> voice = new List<byte>(voiceContent);
		C2S_Request_Chat value = new C2S_Request_Chat();
		value.ChatType         = (byte)chat_type;
		value.ChatID           = chat_id;
		value.RoomCode         = room_code;
		value.TextContent      = textContent;
		value.BufferSize       = (uint)voice.Count;
		value.VoiceContent     = voice;
		Network.Instance.SendMessage(value, callback);
	}

	public static void C2S_Join_Gold_Room(Game_Type game_type, uint Rate, GameNetwork.ReceiveMessageHandler callback = null)
	{
		C2S_Request_Join_Gold_Room value = new C2S_Request_Join_Gold_Room();
		// Gold-room joins always allow the server to create a room. Rate is forwarded unchanged.
		value.CanCreateRoom = true;
		value.GameType      = (byte)game_type;
		value.Rate          = Rate;
		Network.Instance.SendMessage(value, callback);
	}

	public static void C2S_Activity(GameNetwork.ActivityType type, GameNetwork.ReceiveMessageHandler callback = null)
	{
		C2S_Request_Activity value = new C2S_Request_Activity();
		value.ActivityType = (byte)type;
		Network.Instance.SendMessage(value, callback);
	}

	public static void C2S_Heartbeat(long timespane, GameNetwork.ReceiveMessageHandler callback = null)
	{
		C2S_Heartbeat value = new C2S_Heartbeat();
		// The caller's timestamp is sent as given; no clock is read here.
		value.TimeStamp     = timespane;
		Network.Instance.SendMessage(value, callback);
	}

	public static void C2S_Create_Room_Record(GameNetwork.ReceiveMessageHandler callback = null)
	{
		// This request, like the server-state query, has no fields, so only the message type
		// carries meaning.
		C2S_Request_Create_Room_Record value = new C2S_Request_Create_Room_Record();
		Network.Instance.SendMessage(value, callback);
	}

	public static void C2S_Dismiss_Room_Vote_Result(uint room_code, byte result, GameNetwork.ReceiveMessageHandler callback = null)
	{
		C2S_Dismiss_Room_Vote_Result value = new C2S_Dismiss_Room_Vote_Result();
		value.RoomCode = room_code;
		// The vote result is forwarded as a raw byte; this method assigns no meaning to its
		// values.
		value.Result = result;
		Network.Instance.SendMessage(value, callback);
	}

	public static void C2S_Surrender(uint room_code, GameNetwork.ReceiveMessageHandler callback = null)
	{
		C2S_Request_Surrender value = new C2S_Request_Surrender();
		value.RoomCode = room_code;
		Network.Instance.SendMessage(value, callback);
	}
	
	public static void C2S_Server_State(GameNetwork.ReceiveMessageHandler callback = null)
	{
		C2S_Request_Server_State value = new C2S_Request_Server_State();
		Network.Instance.SendMessage(value, callback);
	}
}
#endregion
