/*
 * Pairs a role ID with a reraise count byte and card bytes. reraiseNum is a byte of its own,
 * separate from the uint count written before the list, so 2 cards take 4+1+4+2 = 11 bytes.
 */
using System.Collections.Generic;

public class ReraiseInfoWithRoleID
{
            [FieldOrder(10)]
        private uint roleID;
        
	[FieldOrder(11)]
        private byte reraiseNum;
        
    [FieldOrder(12)]
        private List<byte> reraiseCards = new List<byte>();
        
	public ReraiseInfoWithRoleID ()
	{
	}

	public uint RoleID
	{
		get { return roleID; }
		set { roleID = value; }
	}
    
	public byte ReraiseNum
	{
		get { return reraiseNum; }
		set { reraiseNum = value; }
	}
    
	public List<byte> ReraiseCards
	{
		get { return reraiseCards; }
		set { reraiseCards = value; }
	}
    
}
