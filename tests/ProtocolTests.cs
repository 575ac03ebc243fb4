/*
 * Round-trips two server messages through WriteToStream and ReadFromStream to check the wire
 * format. Frame writes a message into a MemoryStream and returns the bytes. ReadBack builds an
 * empty message of the requested type and fills it from those bytes starting at offset 0.
 */
using System.Collections.Generic;
using System.IO;
using GameNetwork;
using Xunit;

public class ProtocolTests
{
    static byte[] Frame(Message message)
    {
        MemoryStream stream = new MemoryStream();
        message.WriteToStream(stream);
        return stream.ToArray();
    }

    static T ReadBack<T>(byte[] frame) where T : Message, new()
    {
        T message = new T();
        message.ReadFromStream(new MemoryStream(frame), 0);
        return message;
    }

    [Fact]
    public void AFrameCarriesItsWholeLengthAndReadsBackFieldForField()
    {
        S2C_Notify_Player_Join join = new S2C_Notify_Player_Join();
        join.PlayerInfo = new Room_Player_Info { RoleID = 7, NickName = "玩家一", HeadURL = "default", IpAddr = "127.0.0.1", Gender = 2, Money = 500, Score = -30, IsReady = true, GamePosition = 3 };
        S2C_Notify_Chat chat = new S2C_Notify_Chat { RoleID = 7, ChatType = 3, TextContent = "你好", BufferSize = 3, VoiceContent = new List<byte> { 1, 2, 250 } };

        byte[] joinFrame = Frame(join);
        byte[] chatFrame = Frame(chat);

        // The first four bytes, read by BitConverter in machine byte order, hold the length of the
        // whole frame, those four bytes included.
        Assert.Equal((uint)joinFrame.Length, System.BitConverter.ToUInt32(joinFrame, 0));
        Assert.Equal((uint)chatFrame.Length, System.BitConverter.ToUInt32(chatFrame, 0));
        Room_Player_Info info = ReadBack<S2C_Notify_Player_Join>(joinFrame).PlayerInfo;
        // Compared as one tuple so a mismatch shows every field. Gender and GamePosition are cast
        // to int to match the literals.
        Assert.Equal(("玩家一", "default", "127.0.0.1", 2, 500u, -30, true, 3), (info.NickName, info.HeadURL, info.IpAddr, (int)info.Gender, info.Money, info.Score, info.IsReady, (int)info.GamePosition));
        S2C_Notify_Chat back = ReadBack<S2C_Notify_Chat>(chatFrame);
        Assert.Equal(4052u, back.msgID);
        Assert.Equal("你好", back.TextContent);
        // The byte 250 checks that voice bytes above 127 come back unchanged.
        Assert.Equal(new List<byte> { 1, 2, 250 }, back.VoiceContent);
    }
}
