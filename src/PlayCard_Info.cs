/*
 * Pairs a role ID with played card bytes. It is encoded as a uint, then a uint count and one byte
 * per card, so three cards take 4+4+3 = 11 bytes.
 */
using System.Collections.Generic;

public class PlayCard_Info
{
            [FieldOrder(10)]
        private uint roleID;
        
	[FieldOrder(11)]
        private List<byte> playCards = new List<byte>();
        
	public PlayCard_Info ()
	{
	}

	public uint RoleID
	{
		get { return roleID; }
		set { roleID = value; }
	}
    
	public List<byte> PlayCards
	{
		get { return playCards; }
		set { playCards = value; }
	}
    
}
