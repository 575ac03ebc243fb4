/*
 * Container for everything in the data file: seven lists, one per record type, in FieldOrder 1 to
 * 7. RootData passes an instance to StreamRead.ReadFromStream and then reads the lists through the
 * getters to build its tables.
 */
using UnityEngine;
using System.Collections.Generic;

public class SerializingData
{


    /// <summary>
    /// Each list starts empty, so InitData's loops simply do nothing for a section the file leaves
    /// empty.
    /// </summary>
    [FieldOrder(1)]
    private List<GeneralData> GeneralData = new List<GeneralData>();

    [FieldOrder(2)]
    private List<ChatData> ChatData = new List<ChatData>();

    [FieldOrder(3)]
    private List<RedThreeCost> RedThreeCost = new List<RedThreeCost>();

    [FieldOrder(4)]
    private List<Notifiction> Notifiction = new List<Notifiction>();

    [FieldOrder(5)]
    private List<Activity> Activity = new List<Activity>();

    [FieldOrder(6)]
    private List<GameRules> GameRules = new List<GameRules>();

    [FieldOrder(7)]
    private List<Payment> Payment = new List<Payment>();

    public List<GeneralData> GeneralDatas
    {
        get { return GeneralData; }
    }

    public List<ChatData> ChatDatas
    {
        get { return ChatData; }
    }
    public List<RedThreeCost> RedThreeCosts
    {
        get { return RedThreeCost; }
    }
    public List<Notifiction> NotifictionS
    {
        get { return Notifiction; }
    }

    public List<Activity> Activitys
    {
        get { return Activity; }
    }

    public List<GameRules> GameRuless
    {
        get { return GameRules; }
    }

    public List<Payment> Payments
    {
        get { return Payment; }
    }
}
