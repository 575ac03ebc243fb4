/*
 * Record of one chat entry loaded from the data file: type, id, text, display time and two
 * counters. RootData files each entry under its ChatType and then its ChatID, so a later entry
 * with the same pair replaces an earlier one.
 */
using UnityEngine;

public class ChatData
{

    [FieldOrder(1)]
    private byte chat_type;

    /// <summary>
    /// A byte id, so each chat type can hold at most 256 distinct entries in RootData.
    /// </summary>
    [FieldOrder(2)]
    private byte chat_id;

    [FieldOrder(3)]
    private string chat_str;

    [FieldOrder(4)]
    private float show_time;

    [FieldOrder(5)]
    private uint turn;

    [FieldOrder(6)]
    private uint frame_count;

    /// <summary>
    /// 聊天类型
    /// </summary>
    public byte ChatType
    {
        get { return chat_type; }
        set { chat_type = value; }
    }

    /// <summary>
    /// ID
    /// </summary>
    public byte ChatID
    {
        get { return chat_id; }
        set { chat_id = value; }
    }

    /// <summary>
    /// 内容
    /// </summary>
    public string ChatStr
    {
        get { return chat_str; }
        set { chat_str = value; }
    }

    /// <summary>
    /// 显示时间
    /// </summary>
    public float ShowTime
    {
        get { return show_time; }
        set { show_time = value; }
    }

    /// <summary>
    /// 说话时间
    /// </summary>
    public uint Turn
    {
        get { return turn; }
        set { turn = value; }
    }

    /// <summary>
    /// 帧率
    /// </summary>
    public uint FrameCount
    {
        get { return frame_count; }
        set { frame_count = value; }
    }
}
