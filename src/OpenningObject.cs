/*
 * Opens by playing the door-rotation and position tweens forward and invoking OnOpen, and closes
 * by playing them in reverse and invoking OnClose. Either tween may be missing and is then
 * skipped. OpenningObjectInfo groups these tweens with IK transforms, a closing tag object and an
 * opened flag.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityStandardAssets.Characters.FirstPerson;

[System.Serializable]
public class OpenningObjectInfo
{
    public bool FridgeOpened;

    public Transform IKPos;
    public Transform ClosingIkPos;
    public TweenRotation FridgeDoorTween;
    public TweenPosition PositionTween;
    public GameObject ClosingTagObject;
}

public class OpenningObject : MonoBehaviour
{
    public OpenningObjectInfo Info;
    public UnityEvent OnOpen;
    public UnityEvent OnClose;

    public void TweenPlayForward()
    {
        if (Info.FridgeDoorTween != null)
            Info.FridgeDoorTween.PlayForward();
        if (Info.PositionTween != null)
            Info.PositionTween.PlayForward();
        if (OnOpen != null)
            OnOpen.Invoke();
    }
    public void TweenPlayReverse()
    {
        if (Info.FridgeDoorTween != null)
            Info.FridgeDoorTween.PlayReverse();
        if (Info.PositionTween != null)
            Info.PositionTween.PlayReverse();
        if (OnClose != null)
            OnClose.Invoke();
    }
    /// <summary>
    /// Snaps both tweens back to the start without firing OnOpen or OnClose.
    /// </summary>
    public void TweenResetToBegining()
    {
        if (Info.FridgeDoorTween != null)
            Info.FridgeDoorTween.ResetToBeginning();
        if (Info.PositionTween != null)
            Info.PositionTween.ResetToBeginning();
    }
}
