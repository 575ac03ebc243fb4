/*
 * Gives every panel a scale-in animation when it is enabled and a scale-out before it is hidden.
 * Both apply to a child named panelBg when one exists.
 */
using UnityEngine;
using DG.Tweening;

public class PlaneBase : SceneBase {
    public Ease OpenEase = Ease.InOutQuint;
    [Range(0f, 3f)]
    public float OpenEaseTime = 0.7f;
    public Ease CloseEase = Ease.Linear;
    [Range(0f, 3f)]
    public float CloseEaseTime = 0.2f;

    public void OnEnable()
    {

        Transform panelBg = transform.Find("panelBg");
        if (panelBg != null)
        {
            panelBg.localScale = Vector3.zero;
            panelBg.DOScale(Vector3.one, OpenEaseTime).SetEase(OpenEase).onComplete = OnOpenComplete;        
        }
    }

    public virtual void OnOpenComplete()
    {

    }

    public void Disable()
    {
        Transform panelBg = transform.Find("panelBg");

        if (panelBg != null)
        {
            // The object is deactivated only after the scale-out finishes; without panelBg it
            // hides at once.
            panelBg.DOScale(Vector3.zero, CloseEaseTime).SetEase(CloseEase).onComplete = delegate {gameObject.SetActive(false);};           
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

}
