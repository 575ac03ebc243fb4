/*
 * Plays a full-screen fill animation that covers or uncovers the screen and runs a callback when
 * it ends, and callers use it around scene loads. One instance is kept across scenes and is loaded
 * under RootCanvas on first use.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;  
using DG.Tweening;  
  
public class MaskAnim : MonoBehaviour  
{  
    private static MaskAnim Instance;

    private static string PrefabPath = "Prefab/Common/maskAnim";

    // 组件
    private Image maskAnim;

    public void Awake()  
    {  
        Instance = this; 
        DontDestroyOnLoad(this.gameObject);
       
        maskAnim = GetComponent<Image>();
    }  
  
    public static void ShowMask(bool open, float delay, TweenCallback onComplete)  
    {  
        if(Instance == null)
            UGUIUtils.LoadPrefab(PrefabPath, GameObject.Find("RootCanvas").transform);
        // Relies on Awake having set Instance while the prefab loads.
        Instance.StartAnim(open, delay, onComplete);  
    }  
  
    public void StartAnim(bool open, float delay, TweenCallback onComplete)  
    {  
        StartCoroutine(StartAnimCor(open, delay, onComplete));  
    }  
  
    IEnumerator StartAnimCor(bool open, float delay, TweenCallback onComplete)  
    {  
        yield return new WaitForSeconds(delay);  
        // Opening empties the fill over 0.7 s and then stops blocking input. Closing blocks input
        // at once and fills over 0.4 s.
        if (open)  
        {  
            // 动画展示完后，mask消失
            maskAnim.DOFillAmount(0.0f, 0.7f).onComplete = () => { maskAnim.raycastTarget = false; onComplete();}; 
        }  
        else  
        {  
            // 动画展示完后，mask开始遮挡
            maskAnim.raycastTarget = true;
            maskAnim.DOFillAmount(1.0f, 0.4f).onComplete = () => { onComplete(); };  
        }  
    }
}
