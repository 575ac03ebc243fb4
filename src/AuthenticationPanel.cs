/*
 * Real-name form panel. Open loads the prefab once and afterwards only reactivates the instance
 * that Awake stored. OnSubmit requires both fields to be non-empty, then swaps the submit button
 * for the confirmed view; it sends nothing anywhere.
 */
using DG.Tweening;
using GameNetwork;
using UnityEngine;
using UnityEngine.UI;

public class AuthenticationPanel : PlaneBase
{
    static AuthenticationPanel instance;
    GameObject obj;
    GameObject panelClose;
    GameObject submit;
    GameObject confirmed;
    InputField realName, id;
    static string PrefabPath = "Prefab/Main/authenticationPanel";

    public static AuthenticationPanel Open(Transform parent = null)
    {
        if (!instance)
        {
            UGUIUtils.LoadPrefab(PrefabPath, parent);
        }
        else
            instance.gameObject.SetActive(true);

        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        UGUIUtils.Attach(gameObject, this);
        UGUIUtils.AddListenClick(panelClose, Close);
        UGUIUtils.AddListenClick(submit, OnSubmit);
    }

    void Close()
    {
        Disable();
    }

    void OnSubmit()
    {
        if (string.IsNullOrEmpty(realName.text) || string.IsNullOrEmpty(id.text))
        {
            MessageBox.ShowText("姓名或身份证号不能为空");
            return;
        }
        // Submitting changes only visibility, so reopening the panel keeps the confirmed state.
        confirmed.SetActive(true);
        submit.SetActive(false);
    }
}
