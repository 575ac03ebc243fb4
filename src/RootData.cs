/*
 * Loads the bundled data file and turns its lists into lookup tables for the rest of the game.
 * LoadByteFile, run as a coroutine, reads the file from streaming assets into the SerializingData
 * instance and then calls InitData, which fills the dictionaries; the static properties expose the
 * tables of the single rootData instance. Until loading succeeds every table is empty, and a
 * failed load only logs, leaving them empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using GameNetwork;

public class RootData
{

    /// <summary>
    /// Single shared instance behind every static property below.
    /// </summary>
    public static RootData rootData = new RootData();
    SerializingData serializData = new SerializingData();

    public static string Ver = "1.0.4";
    public static ServerState CurServerState = ServerState.ServerState_Normal;

    //缓存，本地数据
    Dictionary<Game_Type, List<GoldRoomInfo>> openRoomInfo = new Dictionary<Game_Type, List<GoldRoomInfo>>();
    Dictionary<Game_Type, GeneralData> generalData = new Dictionary<Game_Type, GeneralData>();
    Dictionary<ChatType, Dictionary<byte, ChatData>> chatData = new Dictionary<ChatType, Dictionary<byte, ChatData>>();
    Dictionary<uint, uint> redThreeCostDic = new Dictionary<uint, uint>();
    List<string> notifictions = new List<string>();
    Dictionary<ActivityType, Activity> Activity = new Dictionary<GameNetwork.ActivityType, Activity>();
    Dictionary<Game_Type, string> GameRules = new Dictionary<Game_Type, string>();
    Dictionary<string, List<Payment>> Payment = new Dictionary<string, List<Payment>>();
    

    public static Dictionary<Game_Type, List<GoldRoomInfo>> GoldOpenRoomDic
    {
        get { return rootData.openRoomInfo; }
    }
    public static Dictionary<Game_Type, GeneralData> GeneralDataDic
    {
        get { return rootData.generalData; }
    }
    public static Dictionary<ChatType, Dictionary<byte, ChatData>> ChatDataDic
    {
        get { return rootData.chatData; }
    }
    public static Dictionary<uint, uint> RedThreeCostDic
    {
        get { return rootData.redThreeCostDic; }
    }
    /// <summary>
    /// Unlike the other properties, this returns the raw list from the file data, not a derived
    /// table.
    /// </summary>
    public static List<RedThreeCost> RedThreeCostList
    {
        get { return rootData.serializData.RedThreeCosts; }
    }
    public static List<string> Notifictions
    {
        get { return rootData.notifictions; }
    }
    public static Dictionary<ActivityType, Activity> ActivityDic
    {
        get { return rootData.Activity; }
    }
    public static Dictionary<Game_Type, string> GameRuleDic
    {
        get { return rootData.GameRules; }
    }
    public static Dictionary<string, List<Payment>> PaymentDic
    {
        get { return rootData.Payment; }
    }

    /// <summary>
    /// Run it once: a second successful load calls InitData again, which appends duplicate rooms,
    /// notices and payments while the keyed tables just overwrite.
    /// </summary>
    public IEnumerator LoadByteFile()
    {
        string src = Application.streamingAssetsPath + Path.AltDirectorySeparatorChar + "byteInfo.byte";
        WWW www = new WWW(src);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            
            MemoryStream ms = new MemoryStream(www.bytes);
            BinaryReader br = new BinaryReader(ms);
            ms.Seek(0, SeekOrigin.Begin);
            StreamRead.ReadFromStream(br, serializData.GetType(), serializData);
            ms.Close();
            br.Close();
            // InitData has to follow the read, since it walks the lists that ReadFromStream has
            // just filled.
            InitData();
        }
        else
        {
            Debug.Log("Path  ------------------- :" + src);
            Debug.Log("load  byte file error  :" + www.error);
        }
    }

    /// <summary>
    /// Builds every table from serializData in one pass per list. Keyed tables (general data, chat,
    /// costs, activities, rules) let a later entry replace an earlier one with the same key, while
    /// room lists, notices and payment lists append.
    /// </summary>
    void InitData()
    {
        List<GeneralData> generalDataList = serializData.GeneralDatas;

        foreach (var item in generalDataList)
        {
            Game_Type gameType = (Game_Type)item.GameType;
            generalData[gameType] = item;
            if (!openRoomInfo.ContainsKey(gameType))
            {
                openRoomInfo[gameType] = new List<GoldRoomInfo>();
            }
            // Example: a record with State1 = 0, State2 = 1 and State3 = 0 adds two rooms, holding
            // tier indices 0 and 2 at list positions 0 and 1.
            if (item.State1 == 0)
            {
                openRoomInfo[gameType].Add(new GoldRoomInfo(item.Rate1,item.Condition1,item.Description1,0));
            }
            if (item.State2 == 0)
            {
                openRoomInfo[gameType].Add(new GoldRoomInfo(item.Rate2, item.Condition2, item.Description2, 1));
            }
            if (item.State3 == 0)
            {
                openRoomInfo[gameType].Add(new GoldRoomInfo(item.Rate3, item.Condition3, item.Description3, 2));
            }
        }

        List<ChatData> chatDataList = serializData.ChatDatas;
        foreach (var item in chatDataList)
        {
            
            // The inner dictionary is created on first sight of a chat type, so ChatDataDic only
            // has keys that appear in the file.
            if (!chatData.ContainsKey((ChatType)item.ChatType))
            {
                chatData[(ChatType)item.ChatType] = new Dictionary<byte, ChatData>();
            }
            chatData[(ChatType)item.ChatType][item.ChatID] = item;
        }

        List<RedThreeCost> redThreeCostList = serializData.RedThreeCosts;
        foreach (var item in redThreeCostList)
        {
            redThreeCostDic[item.GameNum] = item.DiamondCost;
        }
        List<Notifiction> notifictionsList = serializData.NotifictionS;
        foreach (var item in notifictionsList)
        {
            notifictions.Add(item.Content);
        }
        List<Activity> actList = serializData.Activitys;
        foreach (var item in actList)
        {
            Activity[(ActivityType)item.ActivityType] = item;
        }

        List<GameRules> rulesList = serializData.GameRuless;
        foreach (var item in rulesList)
        {
            GameRules[(Game_Type)item.GameType] = item.Content;
        }

        List<Payment> paymentList = serializData.Payments;
        foreach (var item in paymentList)
        {
            if(!Payment.ContainsKey(item.Platform))
            {
                Payment[item.Platform] = new List<Payment>();
            }
            Payment[item.Platform].Add(item);
        }
    }

    /// <summary>
    /// One open room tier of a game: its rate, condition and text, plus index 0, 1 or 2 naming
    /// which tier of GeneralData it came from.
    /// </summary>
    public class GoldRoomInfo
    {
        public uint rate;
        public uint condition;
        public string description;
        public int index;
        

        public GoldRoomInfo(uint rate, uint condition, string description, int index)
        {
            this.rate = rate;
            this.condition = condition;
            this.index = index;
            this.description = description;
        }
    }
}
