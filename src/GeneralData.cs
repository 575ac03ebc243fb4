/*
 * Per-game settings record read from the data file: timers, an experience amount, a display name,
 * a vote time and three room tiers. Each tier is the group of rate, condition, description and
 * state fields sharing a suffix number. RootData stores the whole record under its Game_Type and
 * turns each tier whose state is 0 into a GoldRoomInfo carrying tier index 0, 1 or 2, in that
 * order.
 */
using UnityEngine;

public class GeneralData
{

    /// <summary>
    /// Cast to Game_Type by RootData; two records with the same value leave only the later one in
    /// GeneralDataDic, but the open tiers of both are appended to the same room list.
    /// </summary>
    [FieldOrder(1)]
    private byte game_type;

    [FieldOrder(2)]
    private float reraise_time;
    [FieldOrder(3)]
    private float play_time;
    [FieldOrder(4)]
    private float count_time;
    [FieldOrder(5)]
    private float max_time;

    [FieldOrder(6)]
    private uint exp_add;

    /// <summary>
    /// Tier 1, which becomes GoldRoomInfo index 0: its rate, condition and description are copied
    /// into the room entry only when state1 is 0.
    /// </summary>
    [FieldOrder(7)]
    private uint rate1;

    [FieldOrder(8)]
    private uint condition1;

    [FieldOrder(9)]
    private string description1;

    /// <summary>
    /// Any nonzero value leaves tier 1 out of GoldOpenRoomDic; tiers 2 and 3 follow the same rule
    /// with state2 and state3.
    /// </summary>
    [FieldOrder(10)]
    private uint state1;

    /// <summary>
    /// Tier 2 becomes GoldRoomInfo index 1; if tier 1 is skipped, this room sits at list position
    /// 0, so list position and tier index differ.
    /// </summary>
    [FieldOrder(11)]
    private uint rate2;

    [FieldOrder(12)]
    private uint condition2;

    [FieldOrder(13)]
    private string description2;

    [FieldOrder(14)]
    private uint state2;

    /// <summary>
    /// Tier 3 becomes GoldRoomInfo index 2.
    /// </summary>
    [FieldOrder(15)]
    private uint rate3;

    [FieldOrder(16)]
    private uint condition3;

    [FieldOrder(17)]
    private string description3;

    [FieldOrder(18)]
    private uint state3;

    /// <summary>
    /// Display name only; lookups in RootData use game_type as the key.
    /// </summary>
    [FieldOrder(19)]
    private string game_name;

    [FieldOrder(20)]
    private float dismiss_vote_time;

    public byte GameType
    {
        get { return game_type; }
        set { game_type = value; }
    }

    /// <summary>
    /// 重加注时间
    /// </summary>
    public float ReraiseTime
    {
        get { return reraise_time; }
        set { reraise_time = value; }
    }

    /// <summary>
    /// 比牌时间
    /// </summary>
    public float PlayTime
    {
        get { return play_time; }
        set { play_time = value; }
    }

    /// <summary>
    /// 开牌时间
    /// </summary>
    public float CountTime
    {
        get { return count_time; }
        set { count_time = value; }
    }

    /// <summary>
    /// 最长超时
    /// </summary>
    public float MaxTime
    {
        get { return max_time; }
        set { max_time = value; }
    }

    /// <summary>
    /// 经验
    /// </summary>
    public uint ExpAdd
    {
        get { return exp_add; }
        set { exp_add = value; }
    }

    /// <summary>
    /// rate1
    /// </summary>
    public uint Rate1
    {
        get { return rate1; }
        set { rate1 = value; }
    }

    /// <summary>
    /// condition1
    /// </summary>
    public uint Condition1
    {
        get { return condition1; }
        set { condition1 = value; }
    }

    /// <summary>
    /// description1
    /// </summary>
    public string Description1
    {
        get { return description1; }
        set { description1 = value; }
    }

    /// <summary>
    /// state1
    /// </summary>
    public uint State1
    {
        get { return state1; }
        set { state1 = value; }
    }

    /// <summary>
    /// rate2
    /// </summary>
    public uint Rate2
    {
        get { return rate2; }
        set { rate2 = value; }
    }

    /// <summary>
    /// condition2
    /// </summary>
    public uint Condition2
    {
        get { return condition2; }
        set { condition2 = value; }
    }

    /// <summary>
    /// description2
    /// </summary>
    public string Description2
    {
        get { return description2; }
        set { description2 = value; }
    }

    /// <summary>
    /// state2
    /// </summary>
    public uint State2
    {
        get { return state2; }
        set { state2 = value; }
    }

    /// <summary>
    /// rate3
    /// </summary>
    public uint Rate3
    {
        get { return rate3; }
        set { rate3 = value; }
    }

    /// <summary>
    /// condition3
    /// </summary>
    public uint Condition3
    {
        get { return condition3; }
        set { condition3 = value; }
    }

    /// <summary>
    /// description3
    /// </summary>
    public string Description3
    {
        get { return description3; }
        set { description3 = value; }
    }

    /// <summary>
    /// state3
    /// </summary>
    public uint State3
    {
        get { return state3; }
        set { state3 = value; }
    }

    public string GameName
    {
        get { return game_name; }
        set { game_name = value; }
    }

    /// <summary>
    /// 解散投票时间
    /// </summary>
    public float DismissVoteTime
    {
        get { return dismiss_vote_time; }
        set { dismiss_vote_time = value; }
    }

}
