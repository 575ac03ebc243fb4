/*
 * Shows the rule text for one game type in a single reusable panel, loading the prefab on first
 * use and reactivating it afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

// 游戏规则面板
public class GameRulesPanel : PlaneBase
{
    private static string PrefabPath = "Prefab/Main/GameRulesPanel";
    private static GameRulesPanel instance = null;

    private GameObject panelClose;
    private Text gameRules;

    public static void Open(GameNetwork.Game_Type type, Transform parent)
    {
        if(instance == null)
            instance = UGUIUtils.LoadPrefab<GameRulesPanel>(PrefabPath, parent);
        instance.ShowRules(type);
    }

    /// <summary>
    /// Binding and the close listener are set here rather than in Start because Open calls
    /// ShowRules straight after loading, before Start would run.
    /// </summary>
    void Awake()
    {
        instance = this;
        UGUIUtils.Attach(this.gameObject, this);
        UGUIUtils.AddListenClick(panelClose, Close);
    }

    void ShowRules(GameNetwork.Game_Type type)
    {
        this.gameObject.SetActive(true);
        gameRules.text = RootData.GameRuleDic[type];
    }

    void Close()
    {
        this.Disable();
    }
}
