/// <summary>
/// Holds one role's dismiss vote, encoded as a uint role ID then one result byte, 5 bytes.
/// </summary>
public class RoomRoleDismissVote
{
            [FieldOrder(10)]
        private uint roleID;
        
	[FieldOrder(11)]
        private byte result;
        
	public RoomRoleDismissVote ()
	{
	}

	public uint RoleID
	{
		get { return roleID; }
		set { roleID = value; }
	}
    
	public byte Result
	{
		get { return result; }
		set { result = value; }
	}
    
}
