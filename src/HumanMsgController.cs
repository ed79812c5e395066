/*
 * Screen-space label that follows a world target: FixedUpdate projects CurrentTarget through
 * Camera.main, converts the point into the canvas's local space and adds Offset. The static
 * msgController holds the first instance. Start hides the object, and OffAfter, run as a
 * coroutine, hides it again after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HumanMsgController : MonoBehaviour {
	public static HumanMsgController msgController;
	public Transform CurrentTarget;
	public Vector2 Offset;

	public Text Msg;
	public Canvas myCanvas;

	private RectTransform myRect;

	void Awake(){
		if (msgController == null) {
			msgController = this;
		}
	}

	// Use this for initialization
	void Start () {
		myRect = GetComponent<RectTransform> ();
    gameObject.SetActive(false);
	}
	
	void FixedUpdate () {
		if (CurrentTarget) {
			Vector2 Pos;
			RectTransformUtility.ScreenPointToLocalPointInRectangle (myCanvas.transform as RectTransform , Camera.main.WorldToScreenPoint (CurrentTarget.position) , myCanvas.worldCamera , out Pos);
			transform.position = myCanvas.transform.TransformPoint (Pos + Offset);
					
		}
	}

	public void SetText(string msg){
		Msg.text = msg;
	}

  public void setTarget(Transform target , Vector3 offset)
  {
    CurrentTarget = target;
    // The Vector3 is converted to Vector2, so its z is dropped.
    Offset = offset;
  }

  public IEnumerator OffAfter(float time)
  {
    yield return new WaitForSeconds(time);
    gameObject.SetActive(false);
  }

}
