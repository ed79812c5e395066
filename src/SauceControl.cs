/*
 * Drives the chef's hands while pouring sauce. SuacingCall checks the left hand first, then the
 * right, for a Sauce. It then turns the player to -90 degrees yaw, switches to the chopping
 * hierarchy and layer "Camera1", points that hand's IK target at its pose and raises its weights.
 * Pouring starts once the rotation-weight coroutine ends. EndSaucing stops the weight coroutines,
 * stops pouring, lowers all four weights to zero, clears both targets and restores the layer and
 * hierarchy. The coroutines run on the ChefController, so they are stopped through it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SauceControl : MonoBehaviour
{
    public Transform LeftIkPos;
    public Transform RightIkPos;
    public Sauce sauce;
    public bool saucing;
    public ChefController myController;
    public Choping myChopingController;

    /// <summary>
    /// Handles to the weight coroutines, so later calls can stop them before starting new ones.
    /// </summary>
    Coroutine leftHandPLerp, leftHandRLerp, rightHandPLerp, rightHandRLerp;
    // Use this for initialization
    void Start()
    {
        myController = GetComponent<ChefController>();
        myChopingController = GetComponent<Choping>();
    }

    public void SuacingCall()
    {
        StartCoroutine(SaucingProcess());
    }

    public void EndSaucing()
    {
        // A second call, or one with no pour active, does nothing.
        if (!saucing)
            return;

        if (leftHandPLerp != null) myController.StopCoroutine(leftHandPLerp);
        if (leftHandRLerp != null) myController.StopCoroutine(leftHandRLerp);
        if (rightHandPLerp != null) myController.StopCoroutine(rightHandPLerp);
        if (rightHandRLerp != null) myController.StopCoroutine(rightHandRLerp);
        saucing = false;
        sauce.PourSauce(false);
        // The return lerps are kept as the chef's handles too, so the next reach or drop stops them.
        rightHandPLerp = myController.rightHandPLerp = myController.StartCoroutine(myController.LerpRightPWeight(0, 3, 0.01f));
        rightHandRLerp = myController.rightHandRLerp = myController.StartCoroutine(myController.LerpRightRWeight(0, 3, 0.01f));
        leftHandPLerp = myController.leftHandPLerp = myController.StartCoroutine(myController.LerpLeftPWeight(0, 3, 0.01f));
        leftHandRLerp = myController.leftHandRLerp = myController.StartCoroutine(myController.LerpLeftRWeight(0, 3, 0.01f));
        GeneralMethods.ChangeLayer(gameObject, "Camera2", true);
        myController.leftStickTarget = null;
        myController.rightStickTarget = null;

        myChopingController.SetOrignalHierarchy();
    }

    IEnumerator SaucingProcess()
    {

        // If both hands hold a sauce, the left one is used.
        if (myController.leftCurPicked != null &&
            myController.leftCurPicked.GetComponent<Sauce>())
        {
            myChopingController.fpsController.SetRotation(Quaternion.Euler(new Vector3(0, -90, 0)));

            myChopingController.SetChoppingHierarchy();
            GeneralMethods.ChangeLayer(gameObject, "Camera1", true);

            sauce = myController.leftCurPicked.GetComponent<Sauce>();
            myController.leftStickTarget = LeftIkPos;
            if (leftHandPLerp != null) myController.StopCoroutine(leftHandPLerp);
            if (leftHandRLerp != null) myController.StopCoroutine(leftHandRLerp);
            leftHandPLerp = myController.StartCoroutine(myController.LerpLeftPWeight(1, 3, 0.01f));
            leftHandRLerp = myController.StartCoroutine(myController.LerpLeftRWeight(1, 1.5f, 0.01f));
            // saucing is set before the wait, so EndSaucing also works while the hand is still
            // reaching.
            saucing = true;
            // Yielding the Coroutine waits for it to end, so the sauce pours only once the hand's
            // rotation is in place.
            yield return leftHandRLerp;

            sauce.PourSauce(true);
        }
        else if (myController.curPicked != null && myController.curPicked.GetComponent<Sauce>())
        {

            myChopingController.fpsController.SetRotation(Quaternion.Euler(new Vector3(0, -90, 0)));
            myChopingController.SetChoppingHierarchy();
            GeneralMethods.ChangeLayer(gameObject, "Camera1", true);

            sauce = myController.curPicked.GetComponent<Sauce>();
            myController.rightStickTarget = RightIkPos;

            if (rightHandPLerp != null) myController.StopCoroutine(rightHandPLerp);
            if (rightHandRLerp != null) myController.StopCoroutine(rightHandRLerp);
            rightHandPLerp = myController.StartCoroutine(myController.LerpRightPWeight(1, 3, 0.01f));
            rightHandRLerp = myController.StartCoroutine(myController.LerpRightRWeight(1, 1.5f, 0.01f));
            saucing = true;
            yield return rightHandRLerp;

            sauce.PourSauce(true);
        }
        else
        {
            // When neither hand holds a Sauce, only a 2-second warning is shown.
            WarningText.warning.ShowWarning("Pick Up A Sauce Bottle First", 2f);
        }
    }
}
