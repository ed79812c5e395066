/*
 * Lets an object be taken by a collider tagged "PickingHand" once RightGoingToPick or
 * LeftGoingToPick is set. The object then becomes a child of the hand, moves to layer "Camera2",
 * is tagged "Picked", loses its Rigidbody and glides to the ChefController's in-hand transform for
 * that hand. The position and rotation coroutines each mark the hand occupied when they finish.
 * DropMe undoes this: parent from Start, layer "Camera1", tag "Pickable", and a new Rigidbody that
 * is destroyed after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Pickable : MonoBehaviour
{
    [Header("Internal Use")]
    public Transform orgParent;
    public int holdAnimationIndex;
    /// <summary>
    /// Index into the controller's InhandObjects or leftInhandObjects, choosing which hold
    /// transform to move to.
    /// </summary>
    public int holdChildIndex;
    public bool RightGoingToPick;
    public bool LeftGoingToPick;
    public bool Picked;
    public UnityEvent OnPicked;
    public UnityEvent OnDropped;

    // Use this for initialization
    void Start()
    {
        orgParent = transform.parent;
    }

    void OnTriggerEnter(Collider collider)
    {
        
        // Picked stops a second pick while the object is already held.
        if (collider.CompareTag("PickingHand") && !Picked)
        {
          
            if (RightGoingToPick || LeftGoingToPick)
            {
                var controller = collider.GetComponentInParent<ChefController>();
                Picked = true;
                if (OnPicked != null)
                    OnPicked.Invoke();

                GeneralMethods.ChangeLayer(gameObject, "Camera2", true);

                // Parenting happens before the moves, so the coroutines below set local values
                // relative to the hand.
                transform.parent = collider.transform;

                // If both flags are set, the right hand is used.
                if (RightGoingToPick)
                {
                    StartCoroutine(MoveToInHandPosition(controller.InhandObjects[holdChildIndex]));
                    StartCoroutine(MoveToInHandRotation(controller.InhandObjects[holdChildIndex]));
                }
                else
                {
                    StartCoroutine(MoveToInHandPosition(controller.leftInhandObjects[holdChildIndex]));
                    StartCoroutine(MoveToInHandRotation(controller.leftInhandObjects[holdChildIndex]));
                }

                gameObject.tag = "Picked";

                // Removing the Rigidbody stops physics from moving the object while it is held.
                if (GetComponent<Rigidbody>())
                    Destroy(GetComponent<Rigidbody>());

            }
        }
    }

    IEnumerator MoveToInHandPosition(Transform InHandTransform)
    {
        float speed = 0.5f;
        // Steps 0.5 units per second, so a gap of 0.2 units takes about 0.4 seconds; the loop
        // checks world distance while it steps local position.
        while (Vector3.Distance(transform.position, InHandTransform.position) > 0.01f)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition,
                                                InHandTransform.localPosition, speed * Time.deltaTime);


            yield return null;
        }

        if (RightGoingToPick)
            InHandTransform.GetComponentInParent<ChefController>().rightHandOccupied = true;
        else if (LeftGoingToPick)
            InHandTransform.GetComponentInParent<ChefController>().leftHandOccupied = true;
    }
    IEnumerator MoveToInHandRotation(Transform InHandTransform)
    {
        float speed = 4f;
        while (Quaternion.Angle(transform.localRotation, InHandTransform.localRotation) > 0.01f)
        {
            // Slerp with t = 4 × deltaTime eases in, covering about 4/60 of the remaining angle
            // per frame at 60 fps.
            transform.localRotation = Quaternion.Slerp(transform.localRotation, InHandTransform.localRotation, speed * Time.deltaTime);

            yield return null;
        }


        if (RightGoingToPick)
            InHandTransform.GetComponentInParent<ChefController>().rightHandOccupied = true;
        else if (LeftGoingToPick)
            InHandTransform.GetComponentInParent<ChefController>().leftHandOccupied = true;
    }

    public void DropMe()
    {
        // The moves toward the hand end with the drop.
        StopAllCoroutines();
        transform.parent = orgParent;

        GeneralMethods.ChangeLayer(gameObject, "Camera1", true);

        RightGoingToPick = false;
        LeftGoingToPick = false;
        Picked = false;

        if (OnDropped != null)
            OnDropped.Invoke();

        gameObject.tag = "Pickable";
        // Only the new Rigidbody is destroyed after 5 seconds, so the object stays in the scene
        // but stops being physical.
        Destroy(gameObject.AddComponent<Rigidbody>(), 5f);
        // Continuous detection helps the falling object avoid passing through thin colliders.
        gameObject.GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.Continuous;
    }

    /// <summary>
    /// Same as DropMe(), except the caller chooses the Rigidbody's lifetime and collision detection
    /// is left at its default.
    /// </summary>
    public void DropMe(float destroyTime)
    {
        StopAllCoroutines();
        transform.parent = orgParent;
        GeneralMethods.ChangeLayer(gameObject, "Camera1", true);
        RightGoingToPick = false;
        LeftGoingToPick = false;
        Picked = false;
        if (OnDropped != null)
            OnDropped.Invoke();
        gameObject.tag = "Pickable";
        Destroy(gameObject.AddComponent<Rigidbody>(), destroyTime);
    }
}
