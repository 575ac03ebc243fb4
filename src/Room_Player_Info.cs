/// <summary>
/// Describes one player in a room, encoded in FieldOrder 9 to 18. The layout is a uint ID, three
/// length-prefixed UTF-8 strings with a gender byte among them, then uint money, int score, two
/// bools and a position byte. The fixed values take 16 bytes and each string prefix 4 more, so a
/// record is 28 bytes plus the strings' UTF-8 bytes. Order numbers only set relative order, so
/// starting at 9 changes nothing.
/// </summary>
public class Room_Player_Info
{
            [FieldOrder(9)]
        private uint roleID;
        
	[FieldOrder(10)]
        private string nickName;
        
	[FieldOrder(11)]
        private string headURL;
        
	[FieldOrder(12)]
        private byte gender;
        
	[FieldOrder(13)]
        private string ipAddr;
        
	[FieldOrder(14)]
        private uint money;
        
	[FieldOrder(15)]
        private int score;
        
	[FieldOrder(16)]
        private bool isReady;
        
	[FieldOrder(17)]
        private bool isOnline;
        
	[FieldOrder(18)]
        private byte gamePosition;
        
	public Room_Player_Info ()
	{
	}

	public uint RoleID
	{
		get { return roleID; }
		set { roleID = value; }
	}
    
	public string NickName
	{
		get { return nickName; }
		set { nickName = value; }
	}
    
	public string HeadURL
	{
		get { return headURL; }
		set { headURL = value; }
	}
    
	public byte Gender
	{
		get { return gender; }
		set { gender = value; }
	}
    
	public string IpAddr
	{
		get { return ipAddr; }
		set { ipAddr = value; }
	}
    
	public uint Money
	{
		get { return money; }
		set { money = value; }
	}
    
	public int Score
	{
		get { return score; }
		set { score = value; }
	}
    
	public bool IsReady
	{
		get { return isReady; }
		set { isReady = value; }
	}
    
	public bool IsOnline
	{
		get { return isOnline; }
		set { isOnline = value; }
	}
    
	public byte GamePosition
	{
		get { return gamePosition; }
		set { gamePosition = value; }
	}
    
}
