/*
 * Holds one player's result, including the cards left in hand, encoded by StreamRead and
 * StreamWriter in FieldOrder 10 to 14. On the wire it is a uint, two int32 values, a uint count
 * with one byte per card, then a ranking byte. With 2 cards left that is 4+4+4+4+2+1 = 19 bytes.
 */
using System.Collections.Generic;

public class GameRedThree_Result
{
            [FieldOrder(10)]
        private uint roleID;
        
	[FieldOrder(11)]
        private int scoreChange;
        
	[FieldOrder(12)]
        private int moneyChange;
        
    [FieldOrder(13)]
        private List<byte> remainHandCars = new List<byte>();
        
	[FieldOrder(14)]
        private byte ranking;
        
	public GameRedThree_Result ()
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
    
	public List<byte> RemainHandCars
	{
		get { return remainHandCars; }
		set { remainHandCars = value; }
	}
    
	public byte Ranking
	{
		get { return ranking; }
		set { ranking = value; }
	}
    
}
