/*
 * Drives a character's hands with Animator IK so they reach for, hold, drop and work objects that
 * come in as raycast hits, and leans the body toward targets that are far from the camera. Pick
 * and LeftPick start per-hand coroutines that set animator parameters and ease the IK weights.
 * Hearth starts a burner routine that pins one hand to the burner's IkPos transform by both
 * position and rotation. OnAnimatorIK reads the shared state on every IK pass: the four weight
 * fields, rPos/lPos, rightTarget/leftTarget and the two stick targets. Within this class each new
 * weight lerp first stops the handle kept in its Coroutine field, so a fresh reach or release
 * replaces the one in flight.
 */
using System.Collections;
using UnityEngine;


public class ChefController : MonoBehaviour
{
    [Header("Right Hand Objects Picking")]
    public float rightHandPWeight;
    /// <summary>
    /// Rotation weight of the right hand, applied only while rightStickTarget is set.
    /// </summary>
    public float rightHandRWeight;
    public float rightHandRange;
    /// <summary>
    /// Minimum camera-to-target distance for a right-hand lean in LeanForward.
    /// </summary>
    public float rightHandBentRange;
    public Transform pickingHand;
    public Transform[] InhandObjects;
    /// <summary>
    /// True while the right hand holds something. FixedReplace waits for it to turn true after a
    /// reach and sets it false after a drop. LeanForward skips the lean while it is true.
    /// </summary>
    public bool rightHandOccupied;
    [Header("Left Hand Objects Picking")]
    public float leftHandPWeight;
    public float leftHandRWeight;
    public float leftHandRange;
    public float leftHandBentRange;
    public Transform leftPickingHand;
    public Transform[] leftInhandObjects;
    public bool leftHandOccupied;
    [Header("Hearth Interaction")]
    public bool brunerGrabed;


    [Header("For In Use")]
    [Tooltip("Auto Get On Runtime")]
    public Pickable curPicked;
    public Pickable leftCurPicked;
    [Tooltip("Auto Get When Picking Any Object With Righ Hand")]
    public Transform rightTarget;
    /// <summary>
    /// World point the right hand reaches for in OnAnimatorIK while no stick target is set. It is
    /// the object's position on a pick, 0.2 above the hit point on a drop, or a point Choping
    /// copies in every frame.
    /// </summary>
    public Vector3 rPos;
    [Tooltip("Auto Get When Picking Any Object With Left Hand")]
    public Transform leftTarget;
    public Vector3 lPos;
    [Tooltip("Auto Get On Runtime")]
    public Camera mainCam;
    [Tooltip("Auto Get On Runtime")]
    public Animator animator;

    /// <summary>
    /// Handles of the running weight lerps, public so Choping can stop or replace them. Stopping
    /// the old handle before starting a new lerp keeps two lerps from pulling the same weight at
    /// once.
    /// </summary>
    public Coroutine rightHandPLerp;
    public Coroutine leftHandPLerp;
    public Coroutine rightHandRLerp;
    public Coroutine leftHandRLerp;

    /// <summary>
    /// While either of these is set, OnAnimatorIK drives that hand to the transform's position and
    /// rotation and skips the rPos/lPos reach path for both hands.
    /// </summary>
    public Transform rightStickTarget;
    public Transform leftStickTarget;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        mainCam = Camera.main;
    }

    /// <summary>
    /// Entry point for a right-hand click. The coroutine picks the hit object up if it is tagged
    /// Pickable, or drops what the hand holds if it is not.
    /// </summary>
    public void Pick (RaycastHit hit) {
        StartCoroutine(FixedReplace(hit));
    }
    public void LeftPick(RaycastHit hit){
        StartCoroutine(LeftHandPicking(hit));
    }

    /// <summary>
    /// Pick branch: aim the IK at the object, raise the position weight, lean, and once
    /// rightHandOccupied turns true ease the weight back to 0. The drop branch runs only while the
    /// hand is occupied; a non-Pickable hit with an empty hand does nothing.
    /// </summary>
    IEnumerator FixedReplace(RaycastHit hit) {
        // If it has a tag of pickable
        if (hit.collider.CompareTag("Pickable")) {
            // Get the pickable script
            curPicked = hit.collider.GetComponentInParent<Pickable>();
            // Set Playing the Synchronous Animation To True
            animator.SetBool("Grab", true);
            // Sets the hold Animation index to current Picked
            animator.SetInteger("HoldIndex", curPicked.holdAnimationIndex);
            // Sets Right Hand Target to the hit Gameobject
            rightTarget = curPicked.transform;
            // Store hit position In variable
            rPos = rightTarget.position;
            // Say that it is going to pick
            curPicked.RightGoingToPick = true;

            if (rightHandPLerp != null) {
                StopCoroutine(rightHandPLerp);
            }
            // Eases to 1 at speed 1.5 and stops within 0.01. It is not awaited, so the lean starts
            // in the same frame.
            rightHandPLerp = StartCoroutine(LerpRightPWeight(1f, 1.5f, 0.01f)); 

            // Starts the managed Leaning processs which is sepearte from this functiona dn keeps running while user is looking at something
            StartCoroutine(LeanForward (false, rightTarget, 0));
            
            // Waits Until This is True
            yield return new WaitUntil(() => rightHandOccupied);
            
            if (rightHandPLerp != null) {
                StopCoroutine(rightHandPLerp);
            }
            // Once the object is held, the IK weight eases back to 0 and the animator alone poses
            // the hand.
            rightHandPLerp = StartCoroutine(LerpRightPWeight(0f, 1.5f, 0.01f)); 

        // If current pickable is not pickable but is not null
        } else if (rightHandOccupied) {

            // Sets the hit position to hit point
            rPos = hit.point + Vector3.up * 0.2f;

            if (rightHandPLerp != null) {
                StopCoroutine(rightHandPLerp);
            }
            // Assigning inside yield return keeps the handle and also makes this routine wait
            // until the weight is within 0.05 of 1, so the drop happens only once the hand has
            // reached rPos.
            yield return rightHandPLerp = StartCoroutine(LerpRightPWeight(1f, 2f, 0.05f)); 

            animator.SetBool("Grab", false);

            // DropMe runs only after the hand arrives; curPicked is set to null either way.
            if (curPicked != null) {
                curPicked.DropMe();
            }
            curPicked = null;

            // rightHandOccupied stays true until this return lerp ends, so a click during the
            // return still enters the drop branch.
            yield return rightHandPLerp = StartCoroutine(LerpRightPWeight(0f, 2f, 0.01f)); 

            rightHandOccupied = false;
        }
    }

        /// <summary>
        /// Same flow as FixedReplace for the left hand, using the L_Grab and L_HoldIndex
        /// parameters, leftTarget/lPos and the left weight fields and handles.
        /// </summary>
        IEnumerator LeftHandPicking(RaycastHit hit) {
        // If it has a tag of pickable
        if (hit.collider.CompareTag("Pickable")) {
            // Get the pickable script
            leftCurPicked = hit.collider.GetComponentInParent<Pickable>();
            // Set Playing the Synchronous Animation To True
            animator.SetBool("L_Grab", true);
            // Sets the hold Animation index to current Picked
            animator.SetInteger("L_HoldIndex", leftCurPicked.holdAnimationIndex);
            // Sets Left Hand Target to the hit Gameobject
            leftTarget = leftCurPicked.transform;
            // Store hit position In variable
            lPos = leftTarget.position;
            // Say that it is going to pick
            leftCurPicked.LeftGoingToPick = true;

            if (leftHandPLerp != null) {
                StopCoroutine(leftHandPLerp);
            }
            leftHandPLerp = StartCoroutine(LerpLeftPWeight(1f, 1.5f, 0.01f)); 

            // Starts the managed Leaning processs which is sepearte from this functiona dn keeps running while user is looking at something
            StartCoroutine(LeanForward (true, leftTarget, 0));
            
            // Waits Until This is True
            yield return new WaitUntil(() => leftHandOccupied);

            if (leftHandPLerp != null) {
                StopCoroutine(leftHandPLerp);
            }
            leftHandPLerp = StartCoroutine(LerpLeftPWeight(0f, 1.5f, 0.01f));

        // If current pickable is not pickable but is not null
        } else if (leftHandOccupied) {

            // Sets the hit position to hit point
            lPos = hit.point + Vector3.up * 0.2f;

            if (leftHandPLerp != null) {
                StopCoroutine(leftHandPLerp);
            }
            // Waits until the left hand has reached lPos before the drop, as in the right-hand
            // drop.
            yield return leftHandPLerp = StartCoroutine(LerpLeftPWeight(1f, 2f, 0.05f)); 

            animator.SetBool("L_Grab", false);

            if (leftCurPicked != null) {
                leftCurPicked.DropMe();
            }
            leftCurPicked = null;

            yield return leftHandPLerp = StartCoroutine(LerpLeftPWeight(0f, 2f, 0.01f)); 

            leftHandOccupied = false;
        }
    }

    /// <summary>
    /// Chooses the burner routine by hand; both pin that hand to the burner's IkPos transform.
    /// </summary>
    public void Hearth (RaycastHit hit, bool leftHand) {
        if (leftHand) {
            StartCoroutine(TurnOnHearthLeft(hit));
        } else {
            StartCoroutine(TurnOnHearthRight(hit));
        }
    }

    IEnumerator TurnOnHearth (RaycastHit hit) {
        Camera.main.cullingMask = (1 << 3) | (1 << 0);
        // Sets Right Hand Target to the hit Gameobject
        rightTarget = hit.collider.transform;
        // Store hit position In variable
        rPos = rightTarget.position;

        // Say that the hearth has been Clicked and going to play
        hit.collider.GetComponent<HearthBurner>().goingToTurn = true;

        if (rightHandPLerp != null) {
            StopCoroutine(rightHandPLerp);
        }
        rightHandPLerp = StartCoroutine(LerpRightPWeight(1f, 1f, 0.01f)); 

        // Starts Leaning Forward In background
        StartCoroutine(LeanForward (false, rightTarget, 0));

        // Waits until Burned Grabbed
        yield return new WaitUntil(()=>brunerGrabed);

        // Makes the Anim Play
        animator.SetBool("Burner", true);
        
        // Turns on Heart
        yield return new WaitForSeconds(1f);

        // Cancels the Anim
        animator.SetBool("Burner", false);
        
        // Setting Flag to false
        brunerGrabed = false;

        if (rightHandPLerp != null) {
            StopCoroutine(rightHandPLerp);
        }
        rightHandPLerp = StartCoroutine(LerpRightPWeight(0f, 1f, 0.01f)); 
    }

    IEnumerator TurnOnHearthLeft (RaycastHit hit) {
        
        // The stick target is set before the weights rise, so OnAnimatorIK switches to the stick
        // path at once, starting from the current weight values.
        leftStickTarget = hit.collider.GetComponent<HearthBurner>().IkPos;

        hit.collider.GetComponent<HearthBurner>().goingToTurn = true;

        if (leftHandPLerp != null) {
            StopCoroutine(leftHandPLerp);
        }
        leftHandPLerp = StartCoroutine(LerpLeftPWeight(1f, 1f, 0.01f)); 

        if (leftHandRLerp != null) {
            StopCoroutine(leftHandRLerp);
        }
        // The rotation lerp stops within 0.1 of 1 rather than 0.01, so it settles sooner than the
        // position weight.
        leftHandRLerp = StartCoroutine(LerpLeftRWeight(1f, 1f, 0.1f)); 

        // Leans on the left-hand path and holds for 2 seconds.
        StartCoroutine(LeanForward (true, leftStickTarget, 2));

        // Blocks until brunerGrabed becomes true; until then the hand stays pinned and the weights
        // stay raised.
        yield return new WaitUntil (() => brunerGrabed);

        animator.SetBool("Burner", true);

        yield return new WaitForSeconds(1f);

        animator.SetBool("Burner", false);

        // Reset so the next burner call waits for a fresh grab.
        brunerGrabed = false;

        if (leftHandPLerp != null) {
            StopCoroutine(leftHandPLerp);
        }
        leftHandPLerp = StartCoroutine(LerpLeftPWeight(0f, 1f, 0.01f)); 

        if (leftHandRLerp != null) {
            StopCoroutine(leftHandRLerp);
        }
        leftHandRLerp = StartCoroutine(LerpLeftRWeight(0f, 1f, 0.1f)); 

        // A second after the hand lets go the burner no longer holds it, as FridgeOpener does.
        yield return new WaitForSeconds(1f);
        // Once both stick targets are null, OnAnimatorIK goes back to the rPos/lPos reach path.
        leftStickTarget = null;
    }

    /// <summary>
    /// Right-hand counterpart of TurnOnHearthLeft, using the right stick target, weights and
    /// handles.
    /// </summary>
    IEnumerator TurnOnHearthRight (RaycastHit hit) {
        
        rightStickTarget = hit.collider.GetComponent<HearthBurner>().IkPos;
        hit.collider.GetComponent<HearthBurner>().goingToTurn = true;

        if (rightHandPLerp != null) {
            StopCoroutine(rightHandPLerp);
        }
        rightHandPLerp = StartCoroutine(LerpRightPWeight(1f, 1f, 0.01f)); 

        if (rightHandRLerp != null) {
            StopCoroutine(rightHandRLerp);
        }
        rightHandRLerp = StartCoroutine(LerpRightRWeight(1f, 1f, 0.1f)); 

        // Holds the lean for 2 seconds, while the right hand is on the burner.
        StartCoroutine(LeanForward (false, rightStickTarget, 2));

        yield return new WaitUntil (() => brunerGrabed);

        animator.SetBool("Burner", true);

        yield return new WaitForSeconds(1f);

        animator.SetBool("Burner", false);

        brunerGrabed = false;

        if (rightHandPLerp != null) {
            StopCoroutine(rightHandPLerp);
        }
        rightHandPLerp = StartCoroutine(LerpRightPWeight(0f, 1f, 0.01f)); 

        if (rightHandRLerp != null) {
            StopCoroutine(rightHandRLerp);
        }
        rightHandRLerp = StartCoroutine(LerpRightRWeight(0f, 1f, 0.1f)); 

        yield return new WaitForSeconds(1f);
        rightStickTarget = null;
    }

    /// <summary>
    /// Runs on each IK pass. The reach path applies only while both stick targets are null, and it
    /// sets position only. A hand with a stick target also takes its rotation from that transform.
    /// Example: with only leftStickTarget set, the left hand follows it, and this method gives the
    /// right hand no IK that pass even if rightTarget is set.
    /// </summary>
    void OnAnimatorIK(int layer) {

        if (leftStickTarget == null && rightStickTarget == null) {
            // rightTarget only gates this step; the goal is rPos, which may differ from the
            // target's position, as with a drop point.
            if(rightTarget != null) {    
                animator.SetIKPositionWeight(AvatarIKGoal.RightHand, rightHandPWeight);
                animator.SetIKPosition(AvatarIKGoal.RightHand, rPos);
            }

            if(leftTarget != null) {
                animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, leftHandPWeight);
                animator.SetIKPosition(AvatarIKGoal.LeftHand, lPos);
                }
        }

        if (leftStickTarget != null) {
            animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, leftHandRWeight);
            animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, leftHandPWeight);
            animator.SetIKPosition(AvatarIKGoal.LeftHand, leftStickTarget.position);
            animator.SetIKRotation(AvatarIKGoal.LeftHand, leftStickTarget.rotation);
        }

        if (rightStickTarget != null) {
            animator.SetIKRotationWeight(AvatarIKGoal.RightHand, rightHandRWeight);
            animator.SetIKPositionWeight(AvatarIKGoal.RightHand, rightHandPWeight);
            animator.SetIKPosition(AvatarIKGoal.RightHand, rightStickTarget.position);
            animator.SetIKRotation(AvatarIKGoal.RightHand, rightStickTarget.rotation);
        }
    }

    /// <summary>
    /// Moves rightHandPWeight toward target by the fraction speed*deltaTime of the remaining gap
    /// each frame, with Mathf.Lerp clamping that fraction to 0..1. Example: from 0 to 1 at speed
    /// 1.5 with deltaTime 0.02, each frame closes 3% of the gap (0.03, then 0.059, and so on) until
    /// it is within sharpThreshold. The value is left where the loop stops, not snapped to target.
    /// </summary>
    public IEnumerator LerpRightPWeight (float target, float speed, float sharpThreshold) {

        float prev = rightHandPWeight;
        // If the weight is already within sharpThreshold of target, the loop never runs and
        // nothing changes.
        while (Mathf.Abs(rightHandPWeight - target) > sharpThreshold) {
            rightHandPWeight = Mathf.Lerp(rightHandPWeight, target, speed * Time.deltaTime);
            yield return null;
            // prev is the value from before the first step, so this exits only when, after a
            // frame, the weight equals that start value exactly, as when a zero deltaTime made the
            // step change nothing.
            if (prev == rightHandPWeight) {yield break;}
        }
    }

    /// <summary>
    /// Same easing as LerpRightPWeight, applied to the right rotation weight.
    /// </summary>
    public  IEnumerator LerpRightRWeight(float target, float speed, float sharpThreshold) {

        float prev = rightHandRWeight;
        while (Mathf.Abs(rightHandRWeight - target) > sharpThreshold) {
            rightHandRWeight = Mathf.Lerp(rightHandRWeight, target, speed * Time.deltaTime);
            yield return null;
            if (prev == rightHandRWeight) {yield break;}
        }
    }

    /// <summary>
    /// Same easing as LerpRightPWeight, applied to the left rotation weight.
    /// </summary>
    public IEnumerator LerpLeftRWeight (float target, float speed, float sharpThreshold) {

        float prev = leftHandRWeight;
        while (Mathf.Abs(leftHandRWeight - target) > sharpThreshold) {
            leftHandRWeight = Mathf.Lerp(leftHandRWeight, target, speed * Time.deltaTime);
            yield return null;
            if (prev == leftHandRWeight) {yield break;}
        }
    }

    /// <summary>
    /// Same easing as LerpRightPWeight, applied to the left position weight.
    /// </summary>
    public IEnumerator LerpLeftPWeight (float target, float speed, float sharpThreshold) {

        float prev = leftHandPWeight;
        while (Mathf.Abs(leftHandPWeight - target) > sharpThreshold) {
            leftHandPWeight = Mathf.Lerp(leftHandPWeight, target, speed * Time.deltaTime);
            yield return null;
            if (prev == leftHandPWeight) {yield break;}
        }
    }

    /// <summary>
    /// Moves this transform, in its parent's space, toward a point 0.7 below the target. It then
    /// holds for middleDilay seconds, moves back and snaps to its start. Example: with a bent range
    /// of 1, a target 1.5 units from the camera gets a lean, and one at 0.8 does not.
    /// </summary>
    public IEnumerator LeanForward (bool leftHand, Transform targetPosition, float middleDilay){
        // Captured before any move; both the return lerp and the final snap use it.
        Vector3 prevPosition = transform.localPosition;
        if (leftHand) {
            // Targets already closer than the bent range to the camera get no lean.
            if (Vector3.Distance(Camera.main.transform.position, targetPosition.position) < leftHandBentRange) {yield break;}
            // No lean while that hand already holds something, such as during a drop.
            if (leftHandOccupied) {yield break;}
            // Converted into the parent's space because the lean moves localPosition; the 0.7
            // offset lowers the body below the target point.
            Vector3 manipulatedTarget = transform.parent.InverseTransformPoint(targetPosition.position);
            manipulatedTarget = new Vector3(manipulatedTarget.x, manipulatedTarget.y - 0.7f, manipulatedTarget.z);
            // Waits until the body is within 0.25 of the lowered point, moving at 2 units per
            // second times the hand's weight, with a floor of 0.1.
            yield return StartCoroutine(LeftLerpPosition(manipulatedTarget, 2f, 0.25f));

        } else {
            if (Vector3.Distance(Camera.main.transform.position, targetPosition.position) < rightHandBentRange) {yield break;}
            if (rightHandOccupied) {yield break;}
            Vector3 manipulatedTarget = transform.parent.InverseTransformPoint(targetPosition.position);
            manipulatedTarget = new Vector3(manipulatedTarget.x, manipulatedTarget.y - 0.7f, manipulatedTarget.z);
            yield return StartCoroutine(RightLerpPosition(manipulatedTarget, 2f, 0.25f));
        }
        // Picks pass 0, so the return starts at once; the burner routines pass 2.
        yield return new WaitForSeconds(middleDilay);
        if (leftHand) {
            yield return StartCoroutine(LeftLerpPosition(prevPosition, 3, 0.1f));
        } else {
            yield return StartCoroutine(RightLerpPosition(prevPosition, 3, 0.1f));
        }
        // Snaps across the last gap of up to 0.1 that the return lerp leaves.
        transform.localPosition = prevPosition;
    }

    /// <summary>
    /// Steps localPosition with MoveTowards until GeneralMethods.ComparePosition accepts it within
    /// thresh. The step per frame is multiplier*deltaTime*weight, with the weight floored at 0.1.
    /// With multiplier 2 and deltaTime 0.02, a weight of 0.5 gives 0.02 units, and a weight of 0
    /// gives 0.004, so the lean still moves while the weight is low.
    /// </summary>
    public IEnumerator RightLerpPosition (Vector3 targetPosition, float multiplier, float thresh) {
        while (!GeneralMethods.ComparePosition(transform.localPosition, targetPosition, thresh)){
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPosition, multiplier*Time.deltaTime * (rightHandPWeight > 0.1 ? rightHandPWeight : 0.1f));
            yield return null;
        }
    }

    /// <summary>
    /// Left-hand counterpart of RightLerpPosition, scaled by leftHandPWeight.
    /// </summary>
    public IEnumerator LeftLerpPosition (Vector3 targetPosition, float multiplier, float thresh) {
        while (!GeneralMethods.ComparePosition(transform.localPosition, targetPosition, thresh)){
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPosition, multiplier*Time.deltaTime * (leftHandPWeight > 0.1 ? leftHandPWeight : 0.1f));
            yield return null;
        }
    }
}
