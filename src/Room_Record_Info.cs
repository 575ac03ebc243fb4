/// <summary>
/// Pairs a room's basic info with a state byte. baseInfo is created up front because StreamRead
/// fills nested class fields in place, so it is read first and the state byte after it.
/// </summary>
public class Room_Record_Info
{
            [FieldOrder(10)]
        private Room_Basic_Info baseInfo = new Room_Basic_Info();
        
	[FieldOrder(11)]
        private byte roomState;
        
	public Room_Record_Info ()
	{
	}

	public Room_Basic_Info BaseInfo
	{
		get { return baseInfo; }
		set { baseInfo = value; }
	}
    
	public byte RoomState
	{
		get { return roomState; }
		set { roomState = value; }
	}
    
}
