/*
 * Opens and closes the diamond recharge panel, keeping one panel object and reactivating it after
 * the first load.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


// 钻石充值面板
public class DiamondRechargePanel : PlaneBase
{
    private static string PrefabPath = "Prefab/Main/rechargeDiamondPanel";
    private static DiamondRechargePanel instance = null;
    
    private GameObject panelClose;


    public static DiamondRechargePanel Open(Transform parent = null)
    {
        if (!instance)
        {
            UGUIUtils.LoadPrefab(PrefabPath, parent);
        }
        else
        {
            instance.gameObject.SetActive(true);
            // Moves the reopened panel to the end of its parent's children, so it draws above any
            // panels opened since.
            instance.transform.SetAsLastSibling();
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
    }

    void Close()
    {
        this.Disable();
    }
}
