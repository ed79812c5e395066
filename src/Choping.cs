/*
 * Runs a chopping session: the chef holds a fruit in the left hand and a knife in the right, both
 * hands are pinned by IK to two points, and Slice plays tweens and has the fruit generate slices.
 * StartChoping checks the hands, turns the view, sets the chef's stick targets and raises its four
 * IK weights. It then starts a per-frame copy of the hand points and a watch for the fruit running
 * out of slices, reparents the cameras and hides the normal controls. EndChoping undoes each step,
 * easing the weights to 0 and clearing the stick targets two seconds later. The IK lerps run on
 * the chef's component, so this class's StopAllCoroutines does not stop them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class Choping : MonoBehaviour
{
    /// <summary>
    /// True from the end of StartChoping's setup until EndChoping; update() loops only while it
    /// holds.
    /// </summary>
    public bool chopping;
    public Transform leftHandPoint;
    public Transform rightHandPoint;
    [Space(10)]
    [Header("On Off Objects")]
    public GameObject choppingBtn;
    public GameObject endBtn;
    public GameObject SliceBtn;
    public GameObject[] OnChopControlsOff;
    public GameObject leftCrossHair;
    public GameObject rightCrossHair;
    public GameObject EndActionBtnLevel1;
    public GameObject EndActionBtnLevel5;
    [Space(10)]
    [Header("Slice Tweens")]
    public TweenPosition slicePositionCont;
    public TweenRotation sliceRotationCont;
    
    [Space(10)]
    [Header("Choping Hierarchy Elements")]
    public Transform[] Cameras;
    public Transform OrgParent;

    [Space(10)]
    [Header("Internal Use")]
    public FirstPersonController fpsController;
    public ChefController myController;
    public Animator anim;
    public FruitInfo curFruit;
    [Space(10)]
    [Header("Sound")]
    public AudioSource source;
    public AudioClip peelingClip;

    /// <summary>
    /// Handles of the weight lerps started on the chef in StartChoping, kept so EndChoping can stop
    /// them before starting the return lerps.
    /// </summary>
    Coroutine rightHandPLerp;
    Coroutine leftHandPLerp, rightHandRLerp, leftHandRLerp;
    // Start is called before the first frame update
    void Start()
    {
        myController = GetComponent<ChefController>();
        fpsController = GetComponentInParent<FirstPersonController>();
        anim = GetComponent<Animator>();
        OrgParent = transform.parent;
        endBtn.SetActive(false);
    }

    public void StartChopingCall () {
        StartCoroutine(StartChoping());
    }

    /// <summary>
    /// Each failed hand check shows a three-second warning and ends the routine before anything
    /// changes.
    /// </summary>
    public IEnumerator StartChoping () {
        if (myController.leftCurPicked != null) {
            if (myController.leftCurPicked.GetComponent<FruitInfo>()) {
                curFruit = myController.leftCurPicked.GetComponent<FruitInfo>();
            } else {
                WarningText.warning.ShowWarning("You Have No Choppable Object In Your Left Hand", 3);
                yield break;
            }
        } else {
            WarningText.warning.ShowWarning("Pick Up Something In Your Left Hand To Chop", 3);
            yield break;
        }

        if (myController.curPicked != null) {
            if (myController.curPicked.GetComponent<Knife>()) {
            } else {
                WarningText.warning.ShowWarning("You Do Not Have Knife In Your Right Hand", 3);
                yield break;
            }
        } else {
            WarningText.warning.ShowWarning("Pick Up Knife In Your Right Hand To Chop", 3);
            yield break;
        }

        // Set Cam Rotation
        fpsController.SetRotation(Quaternion.Euler(new Vector3(0, -90, 0)));

        yield return new WaitForSeconds(0.5f);
        // The right-hand point starts at the fruit's own knife IK point.
        rightHandPoint.position = curFruit.myKnifeIkPoint.position;

        // With stick targets set, the chef's OnAnimatorIK drives both hands to these points by
        // position and rotation.
        myController.leftStickTarget = leftHandPoint;
        myController.rightStickTarget = rightHandPoint;

        // Started on the chef's component, so they keep running through StopAllCoroutines below.
        rightHandPLerp = myController.StartCoroutine(myController.LerpRightPWeight(1, 1f, 0.01f));
        leftHandPLerp = myController.StartCoroutine(myController.LerpLeftPWeight(1, 1f, 0.01f));
        rightHandRLerp = myController.StartCoroutine(myController.LerpRightRWeight(1, 1f, 0.01f));
        leftHandRLerp = myController.StartCoroutine(myController.LerpLeftRWeight(1, 1f, 0.01f));

        chopping = true;
        leftCrossHair.SetActive(false);
        rightCrossHair.SetActive(false);
        curFruit.SliceCounter();
            choppingBtn.SetActive(!chopping);
            endBtn.SetActive(chopping);

        // Stops this component's other coroutines, such as loops from an earlier session, before
        // starting new ones.
        StopAllCoroutines();
        StartCoroutine(update());
        StartCoroutine(checkRemaingSlices());

        // The camera reparenting is deferred by 0.1 seconds.
        Invoke("SetChoppingHierarchy", 0.1f);
        SliceBtn.SetActive(true);
        ControlsOnOff(false);
    }

    void ControlsOnOff (bool status) {
        for (int i = 0; i < OnChopControlsOff.Length; ++i) {
            OnChopControlsOff[i].SetActive(status);
        }
        // Only levels 1 and 5 have an end-action button; on other levels only the listed controls
        // change.
        if (Manager.manager.LevelNum == 1) {
            EndActionBtnLevel1.SetActive(status);
        } else if (Manager.manager.LevelNum == 5) {
            EndActionBtnLevel5.SetActive(status);
        }
    }

    public void EndChoping () {
        // Delayed so the stick path stays in force while the weights ease to 0 at speed 2.
        // Clearing the targets at once would hand the hands to the reach path mid-ease.
        Invoke("NullifyIK", 2);
        myController.StopCoroutine(rightHandPLerp);
        myController.StopCoroutine(leftHandPLerp);
        myController.StopCoroutine(rightHandRLerp);
        myController.StopCoroutine(leftHandRLerp);

        // Kept as the chef's handles, so the next reach or drop stops these return lerps.
        myController.rightHandPLerp = myController.StartCoroutine(myController.LerpRightPWeight(0, 2, 0.01f));
        myController.leftHandPLerp = myController.StartCoroutine(myController.LerpLeftPWeight(0, 2, 0.01f));
        myController.rightHandRLerp = myController.StartCoroutine(myController.LerpRightRWeight(0, 2, 0.01f));
        myController.leftHandRLerp = myController.StartCoroutine(myController.LerpLeftRWeight(0, 2, 0.01f));

        chopping = false;
        leftCrossHair.SetActive(true);
        rightCrossHair.SetActive(true);
        choppingBtn.SetActive(!chopping);
        endBtn.SetActive(chopping);

        StopAllCoroutines();

        SetOrignalHierarchy();
        SliceBtn.SetActive(false);

        ControlsOnOff(true);
    }

    void NullifyIK () {
        myController.leftStickTarget = null;
        myController.rightStickTarget = null;
    }

    /// <summary>
    /// Copies the hand points into rPos/lPos each frame until chopping turns false or
    /// StopAllCoroutines ends the loop.
    /// </summary>
    IEnumerator update() {
        while (chopping) {
            myController.lPos = leftHandPoint.position;
            myController.rPos = rightHandPoint.position;
            yield return null;
        }
    }

    public void Slice () {
        StartCoroutine(SliceProcess());
    }

    IEnumerator SliceProcess () {
        
        // Hidden for the whole stroke, so another Slice cannot start until this one ends.
        SliceBtn.SetActive(false);
        slicePositionCont.PlayForward();
        sliceRotationCont.PlayForward();
        if (source != null) {
            source.PlayOneShot(peelingClip);
        }
        // Waits out the forward tween's duration, then the fruit makes the slice.
        yield return new WaitForSeconds(slicePositionCont.duration);

        curFruit.GenerateSlice();

        slicePositionCont.PlayReverse();
        sliceRotationCont.PlayReverse();
        yield return new WaitForSeconds(0.25f);

        // ------------ BACK TO ORIGNAL FORM -------------
        rightHandPoint.position = curFruit.myKnifeIkPoint.position;


        SliceBtn.SetActive(true);
    }

    // Hierarchy
    public void SetChoppingHierarchy () {
        // Saving As well and holding position of cam
        fpsController.HoldCameraPosition(true);
        // The cameras go under the original parent and this transform moves to the scene root, so
        // moving one no longer moves the other.
        Cameras[0].parent = OrgParent;
        Cameras[1].parent = OrgParent;
        transform.parent = null;
    }

    /// <summary>
    /// Reverses SetChoppingHierarchy: this transform goes back under OrgParent first, then the
    /// cameras go under it, then the camera hold is released.
    /// </summary>
    public void SetOrignalHierarchy () {
        transform.parent = OrgParent;
        Cameras[0].parent = transform;
        Cameras[1].parent = transform;
        fpsController.HoldCameraPosition(false);
    }

    /// <summary>
    /// Ends the session by itself once the fruit reports no slices left, then drops the remaining
    /// piece from the left hand.
    /// </summary>
    IEnumerator checkRemaingSlices () {
        yield return new WaitUntil(()=>curFruit.NumOfSlices == 0);
        EndChoping ();
        DropInHandSlice();

        curFruit.LastSliceInclusion();
    }

    /// <summary>
    /// Clears the left hand's grab pose and state, so the next left click starts as a fresh pick.
    /// </summary>
    public void DropInHandSlice () {
        anim.SetBool("L_Grab", false);
        curFruit.GetComponent<Pickable>().DropMe(1);
        
        myController.leftHandOccupied = false;
        myController.leftCurPicked = null;
    }
}
