/*
 * Holds two plain data records that GameNetwork messages carry as nested payloads: Room_Basic_Info
 * travels inside S2C_Send_Room_Info and Role_Basic_Client_Info inside S2C_Response_Role_Base_Info.
 * Each keeps its private fields behind pass-through properties, and each field carries a
 * FieldOrder number from 10 upward. Message.GetMsgLen reaches these objects by reflection over
 * their instance fields, so the field types decide how many bytes each record adds to a message's
 * length.
 */
using GameNetwork;

/// <summary>
/// Counts as a fixed 20 bytes in Message.GetMsgLen: three uints (12), one ushort (2), four bools
/// and two bytes (6). It has no string or list fields, so its size never depends on content.
/// </summary>
public class Room_Basic_Info
{
    public Room_Basic_Info()
    {
    }

    [FieldOrder(10)]
    private uint createRoleID;
    public uint CreateRoleID
    {
        get { return this.createRoleID; }
        set { this.createRoleID = value; }
    }
    [FieldOrder(11)]
    private bool isCreateForOthers;
    public bool IsCreateForOthers
    {
        get { return this.isCreateForOthers; }
        set { this.isCreateForOthers = value; }
    }
    [FieldOrder(12)]
    private byte gameType;
    public byte GameType
    {
        get { return this.gameType; }
        set { this.gameType = value; }
    }
    [FieldOrder(13)]
    private bool isScore;
    public bool IsScore
    {
        get { return this.isScore; }
        set { this.isScore = value; }
    }
    [FieldOrder(14)]
    private uint rate;
    public uint Rate
    {
        get { return this.rate; }
        set { this.rate = value; }
    }
    [FieldOrder(15)]
    private byte playerNum;
    public byte PlayerNum
    {
        get { return this.playerNum; }
        set { this.playerNum = value; }
    }
    [FieldOrder(16)]
    private ushort gameNum;
    public ushort GameNum
    {
        get { return this.gameNum; }
        set { this.gameNum = value; }
    }
    [FieldOrder(17)]
    private bool showOtherHandCardNum;
    public bool ShowOtherHandCardNum
    {
        get { return this.showOtherHandCardNum; }
        set { this.showOtherHandCardNum = value; }
    }
    [FieldOrder(18)]
    private uint roomCode;
    public uint RoomCode
    {
        get { return this.roomCode; }
        set { this.roomCode = value; }
    }
    [FieldOrder(19)]
    private bool isBombDouble;
    public bool IsBombDouble
    {
        get { return this.isBombDouble; }
        set { this.isBombDouble = value; }
    }
}
/// <summary>
/// Counts as 37 bytes plus the UTF-8 byte counts of NickName and HeadUrl: seven uints (28), one
/// byte (1) and two 4-byte string prefixes (8). A 4-byte nickname and a 10-byte HeadUrl give 37 + 4
/// + 10 = 51. Both strings start null and must be set before the owning message is sized, because
/// Encoding.GetByteCount throws on null.
/// </summary>
public class Role_Basic_Client_Info
{
    public Role_Basic_Client_Info()
    {
    }

    [FieldOrder(10)]
    private uint roleID;
    public uint RoleID
    {
        get { return this.roleID; }
        set { this.roleID = value; }
    }
    [FieldOrder(11)]
    private string nickName;
    public string NickName
    {
        get { return this.nickName; }
        set { this.nickName = value; }
    }
    [FieldOrder(12)]
    private byte gender;
    public byte Gender
    {
        get { return this.gender; }
        set { this.gender = value; }
    }
    [FieldOrder(13)]
    private string headUrl;
    public string HeadUrl
    {
        get { return this.headUrl; }
        set { this.headUrl = value; }
    }
    [FieldOrder(14)]
    private uint level;
    public uint Level
    {
        get { return this.level; }
        set { this.level = value; }
    }
    [FieldOrder(15)]
    private uint curExp;
    public uint CurExp
    {
        get { return this.curExp; }
        set { this.curExp = value; }
    }
    [FieldOrder(16)]
    private uint diamond;
    public uint Diamond
    {
        get { return this.diamond; }
        set { this.diamond = value; }
    }
    [FieldOrder(17)]
    private uint money;
    public uint Money
    {
        get { return this.money; }
        set { this.money = value; }
    }
    [FieldOrder(18)]
    private uint inRoomCode;
    public uint InRoomCode
    {
        get { return this.inRoomCode; }
        set { this.inRoomCode = value; }
    }
    [FieldOrder(19)]
    private uint leaveTime;
    public uint LeaveTime
    {
        get { return this.leaveTime; }
        set { this.leaveTime = value; }
    }
}
