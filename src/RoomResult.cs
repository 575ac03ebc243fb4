/// <summary>
/// Holds one role's score change and money change. It is encoded in FieldOrder as a uint role ID
/// followed by two int32 values, 12 bytes in all.
/// </summary>
public class RoomResult
{
            [FieldOrder(10)]
        private uint roleID;
        
	[FieldOrder(11)]
        private int scoreChange;
        
	[FieldOrder(12)]
        private int moneyChange;
        
	public RoomResult ()
	{
	}

	public uint RoleID
	{
		get { return roleID; }
		set { roleID = value; }
	}
    
	public int ScoreChange
	{
		get { return scoreChange; }
		set { scoreChange = value; }
	}
    
	public int MoneyChange
	{
		get { return moneyChange; }
		set { moneyChange = value; }
	}
    
}
