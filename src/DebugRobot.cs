/*
 * Debug behaviour that fills a room with test players. StartSocket opens PlayerNum - 1 TCP
 * connections through DebugNetWork and starts the Send coroutine. Send works through the list one
 * socket at a time and waits a frame while the front socket is still connecting. Once connected,
 * it sends login, create-account, join-room and ready messages 0.2 seconds apart, then closes and
 * drops that socket. The public text and outnum fields show progress and how many sockets are
 * left.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Net.Sockets;
using UnityEngine;
using GameNetwork;


public class DebugRobot : MonoBehaviour {

    /// <summary>
    /// Sockets not yet used; the front entry is the one being worked on.
    /// </summary>
    private List<Socket> sockets = new List<Socket>();

    /// <summary>
    /// Count of sockets still waiting, refreshed after each pass of the loop.
    /// </summary>
    public int outnum;

    public string IpAdress = "192.168.1.101";

    /// <summary>
    /// Includes the local player, so only PlayerNum - 1 robot connections are made: 5 gives 4.
    /// </summary>
    public int PlayerNum = 5;

    /// <summary>
    /// Status text that each step of Send overwrites.
    /// </summary>
    public string text = string.Empty;

    /// <summary>
    /// When empty, the robots join the room stored in PlayerInfo.roomData; otherwise this text is
    /// parsed as the room code.
    /// </summary>
    public string roomCode = string.Empty;

	// Use this for initialization
	public void StartSocket ()
    {
        text = "正在初始化网络";
        for (int i = 0; i < PlayerNum - 1; i++)
        {
            // NewSocket returns before the connection completes; Send checks Connected before
            // using a socket.
            sockets.Add(DebugNetWork.Instance.NewSocket(IpAdress, 7233));
        }
        StartCoroutine(Send());
    }


    private IEnumerator Send()
    {
        outnum = sockets.Count;
        while (sockets.Count > 0)
        {
            // Only the front socket is checked, so a socket that never connects keeps the loop
            // waiting on it frame after frame.
            if (sockets[0].Connected)
            {
                // One UUID per robot is shared by its login and create-account messages, so both
                // requests carry the same channel UUID.
                string uuid = Guid.NewGuid().ToString("N");
                C2S_Request_Login loginMessage = new C2S_Request_Login();
                loginMessage.RequestInfoBit = 0;
                loginMessage.Site = "wechat";
                loginMessage.ClientVersion = "1.0.2";
                loginMessage.Password = "<ROBOT_PASSWORD>";
                loginMessage.SiteChannelUuid = uuid;
                loginMessage.PhysicAddress = NetworkInfo.GetDefaultAdapterPhysicalAddress();
                loginMessage.Md5Code = "<CLIENT_MD5_CODE>";
                DebugNetWork.Instance.SendMessage(loginMessage, sockets[0]);
                text = "发送登录请求";
                // The fixed 0.2-second gaps space out the requests; no server reply is read
                // between steps.
                yield return new WaitForSeconds(0.2f);
                C2S_Request_Create_Account create_accout = new C2S_Request_Create_Account();
                create_accout.NickName = "测试机器人";
                create_accout.Password = "<ROBOT_PASSWORD>" ;
                create_accout.Gender = 1;
                create_accout.PhysicAddress = NetworkInfo.GetDefaultAdapterPhysicalAddress();
                create_accout.Site = "wechat";
                create_accout.ClientVersion = "1.0.2";
                create_accout.SiteChannelUuid = uuid;
                create_accout.Md5Code = "<CLIENT_MD5_CODE>";
                create_accout.HeadUrl = "default";
                DebugNetWork.Instance.SendMessage(create_accout, sockets[0]);
                text = "发送创建账号请求";
                yield return new WaitForSeconds(0.2f);
                C2S_Request_Join_Room join_room = new C2S_Request_Join_Room();
                // uint.Parse throws if roomCode is not a plain unsigned number.
                join_room.RoomCode = string.IsNullOrEmpty(roomCode) ? PlayerInfo.roomData.RoomCode : uint.Parse(roomCode);
                DebugNetWork.Instance.SendMessage(join_room, sockets[0]);
                text = "发送加入房间请求";
                yield return new WaitForSeconds(0.2f);
                C2S_Request_Game_Ready room_ready = new C2S_Request_Game_Ready();
                // Readies in the room it joined.
                room_ready.RoomCode = join_room.RoomCode;
                DebugNetWork.Instance.SendMessage(room_ready, sockets[0]);
                text = "发送准备请求";
                yield return new WaitForSeconds(0.2f);

                // The socket is closed and removed only after all four messages, which moves the
                // next socket to the front.
                DebugNetWork.Instance.Close(sockets[0]);
                sockets.RemoveAt(0);
            }
            else
            {
                text = "等待Socket连接成功";
                yield return null;
            }
            outnum = sockets.Count;
        }
        text = "发送完成";
        yield return null;
    }
}
