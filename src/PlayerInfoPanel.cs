/*
 * Shows a player's nickname, ID, IP and icon in one reusable panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class PlayerInfoPanel : PlaneBase {
    private static string PrefabPath = "Prefab/Main/playerInfoPanel";
    private static PlayerInfoPanel instance = null;

    // 昵称
    private Text name;
    // id
    private Text id;
    // ip地址
    private Text ip;
    // 头像
    private Image icon;

    // 传入的玩家数据
    private static string nickName;
    private static uint roleID;
    private static string ipAdress;
    private static string headUrl;
    private static byte gender;

    private GameObject panelClose;


    /// <summary>
    /// The data is stored in static fields before any load because a newly loaded panel reads them
    /// in Start, while a reused panel is refreshed right away.
    /// </summary>
    public static PlayerInfoPanel Open(string nick_name, uint role_id, string ip, string head_url, byte sex, Transform parent = null)
    {
        // The stored nickname is the result of GetNickNameByGender with the given sex, not the raw
        // name.
        nickName = UGUIUtils.GetNickNameByGender(nick_name, sex);
        roleID = role_id;
        ipAdress = ip;
        headUrl = head_url;
        gender = sex;

        if (!instance)
        {
            UGUIUtils.LoadPrefab(PrefabPath, parent);
        }
        else
        {
            instance.gameObject.SetActive(true);
            instance.Refresh();
        }
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        UGUIUtils.Attach(this.gameObject, this);

        UGUIUtils.AddListenClick(panelClose, Close);

        Refresh();
    }

    void Refresh()
    {
        name.text = nickName;
        id.text = roleID.ToString();
        ip.text = ipAdress;
        // The icon arrives through a callback, so it can be set after the text fields.
        UGUIUtils.GetPlayerIcon(roleID, headUrl, gender, (var) => { icon.sprite = var; });
    }

    void Close()
    {
        this.Disable();
    }


}
