/// <summary>
/// Holds one player's remaining card count and finishing rank. It is encoded in FieldOrder as a
/// uint role ID followed by two single bytes, 6 bytes in all.
/// </summary>
public class RedThreeGamePlayerInfo
{
            [FieldOrder(10)]
        private uint roleID;
        
	[FieldOrder(11)]
        private byte remainCardNum;
        
	[FieldOrder(12)]
        private byte winRanking;
        
	public RedThreeGamePlayerInfo ()
	{
	}

	public uint RoleID
	{
		get { return roleID; }
		set { roleID = value; }
	}
    
	public byte RemainCardNum
	{
		get { return remainCardNum; }
		set { remainCardNum = value; }
	}
    
	public byte WinRanking
	{
		get { return winRanking; }
		set { winRanking = value; }
	}
    
}
