using UnityEngine;
using System.Collections;

/// <summary>
/// Drives a hand to a door's IK target, flips the door after a second, then eases the hand back.
/// </summary>
public class FridgeOpener : MonoBehaviour
{

	public bool FridgeOpened;
	public Transform IKPos;
	public Transform ClosingIkPos;
	public TweenRotation FridgeDoorTween;
	public GameObject ClosingTagObject;

	[Header ("Internal Use")]
	public ChefController myController;
	OpenningObject curObjectOpenning;
	OpenningObjectInfo curObject;
	Coroutine leftHandPLerp;
	Coroutine leftHandRLerp;
	Coroutine rightHandPLerp;
	Coroutine rightHandRLerp;

	// Use this for initialization
	void Start ()
	{
		myController = GetComponent<ChefController> ();
	}

	public void OpenOrClose (bool left, RaycastHit hit)
	{
		// The hit collider must have an OpenningObject on it or above it.
		curObjectOpenning = hit.collider.GetComponentInParent<OpenningObject> ();
		curObject = curObjectOpenning.Info;
		// The door goes with this opening, so a door that the other hand works meanwhile does not
		// take its place.
		StartCoroutine (FridgeOpening (left, curObjectOpenning, curObject));
	}

	/// <summary>
	/// Opens or closes the current openable object with the chosen hand.
	/// Should work for all the other open-able doors also!
	/// </summary>
	/// <param name="left">If set to <c>true</c> left.</param>
	IEnumerator FridgeOpening (bool left, OpenningObject curObjectOpenning, OpenningObjectInfo curObject)
	{
		// Closing reaches for ClosingIkPos, opening for IKPos.
		if (left) {
			if (curObject.FridgeOpened) {
				myController.leftStickTarget = curObject.ClosingIkPos;
			} else {
				myController.leftStickTarget = curObject.IKPos;
			}

			// Stops the previous reach on this hand so two lerps never fight over the same
			// weights.
			if (leftHandPLerp != null) {
				myController.StopCoroutine (leftHandPLerp);
				myController.StopCoroutine (leftHandRLerp);
			}

			// Kept as the chef's handles too, so a pick with this hand stops the reach.
			leftHandPLerp = myController.leftHandPLerp = myController.StartCoroutine (myController.LerpLeftPWeight (1f, 1, 0.01f));
			leftHandRLerp = myController.leftHandRLerp = myController.StartCoroutine (myController.LerpLeftRWeight (1, 1, 0.01f));
			myController.StartCoroutine (myController.LeanForward (true, myController.leftStickTarget, 0));


			// The door tweens once the hand has had a second to reach it.
			yield return new WaitForSeconds (1);
			if (!curObject.FridgeOpened) {
				curObjectOpenning.TweenResetToBegining ();
				curObjectOpenning.TweenPlayForward ();
				curObject.FridgeOpened = true;
				if (curObject.ClosingTagObject != null) {
					// Once open, the closing object is tagged Fridge so the crosshair offers the
					// button again to close it.
					curObject.ClosingTagObject.tag = "Fridge";
				}

			} else {
				curObjectOpenning.TweenPlayReverse ();
				curObject.FridgeOpened = false;
				if (curObject.ClosingTagObject != null) {
					curObject.ClosingTagObject.tag = "Untagged";
				}

			}
			myController.StopCoroutine (leftHandPLerp);
			myController.StopCoroutine (leftHandRLerp);

			// Eases the IK weights back to 0 over 2, undoing the reach, as the chef's handles so the
			// next reach stops them; a pick that has taken the hand meanwhile keeps it.
			if (myController.leftHandPLerp == leftHandPLerp) {
				leftHandPLerp = myController.leftHandPLerp = myController.StartCoroutine (myController.LerpLeftPWeight (0f, 2, 0.01f));
				leftHandRLerp = myController.leftHandRLerp = myController.StartCoroutine (myController.LerpLeftRWeight (0f, 2, 0.01f));
			}

		} else {
			if (curObject.FridgeOpened) {
				myController.rightStickTarget = curObject.ClosingIkPos;

			} else {
				myController.rightStickTarget = curObject.IKPos;
			}

			if (rightHandPLerp != null) {
				myController.StopCoroutine (rightHandPLerp);
				myController.StopCoroutine (rightHandRLerp);
			}

			rightHandPLerp = myController.rightHandPLerp = myController.StartCoroutine (myController.LerpRightPWeight (1f, 1, 0.01f));
			rightHandRLerp = myController.rightHandRLerp = myController.StartCoroutine (myController.LerpRightRWeight (1, 1, 0.01f));
			myController.StartCoroutine (myController.LeanForward (false, myController.rightStickTarget, 0));


			yield return new WaitForSeconds (1);
			if (!curObject.FridgeOpened) {
				curObjectOpenning.TweenResetToBegining ();
				curObjectOpenning.TweenPlayForward ();
				curObject.FridgeOpened = true;
				if (curObject.ClosingTagObject != null) {
					curObject.ClosingTagObject.tag = "Fridge";
				}

			} else { 
				curObjectOpenning.TweenPlayReverse ();
				curObject.FridgeOpened = false;
				if (curObject.ClosingTagObject != null) {
					curObject.ClosingTagObject.tag = "Untagged";
				}

			}
			myController.StopCoroutine (rightHandPLerp);
			myController.StopCoroutine (rightHandRLerp);

			if (myController.rightHandPLerp == rightHandPLerp) {
				rightHandPLerp = myController.rightHandPLerp = myController.StartCoroutine (myController.LerpRightPWeight (0f, 2, 0.01f));
				rightHandRLerp = myController.rightHandRLerp = myController.StartCoroutine (myController.LerpRightRWeight (0f, 2, 0.01f));
			}
		}
		// Clears this hand's stick target after a second; the other hand may still be reaching.
		yield return new WaitForSeconds (1);
		if (left) {
			myController.leftStickTarget = null;
		} else {
			myController.rightStickTarget = null;
		}
	}
}
