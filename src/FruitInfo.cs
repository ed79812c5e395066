/*
 * Cuts a fruit into slices one call at a time, shrinking the fruit along z and gathering the
 * slices under a container object, then turns that container into a pickable ingredient once the
 * count runs out. GenerateSlice spawns each slice from Slice at sliceTrans and decrements
 * NumOfSlices, a count that SliceCounter can derive from the current z scale. Picking up and
 * dropping the container fire listeners wired in MakingChoppedBunchPickable. They toggle its
 * Ingredient and, 0.2 s later, show or hide the hand-held copy and scale the container to 0.1 or
 * back to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
public class FruitInfo : MonoBehaviour
{
  //----------------------------------------------//
  public int NumOfSlices;
  public GameObject Slice;
  public Transform sliceTrans;
  public float sliceZScale;
  public string ingredientName;
  public GameObject ChoppedPieces;
  public Transform myKnifeIkPoint;
  public GameObject ChoppedObjectInPlayerLeftHand;
  public GameObject ChoppedObjectInPlayerRightHand;
  private Pickable pickable;
  private GameObject firstSlice;

  //----------------------------------------------//

  // Use this for initialization
  void Start()
  {

  }

  //----------------------------------------------//

  public void GenerateSlice()
  {
    // Created on the first call when none is assigned, placed at the fruit and named after it.
    if (ChoppedPieces == null)
    {
      ChoppedPieces = new GameObject();
      ChoppedPieces.name = "Chopped " + gameObject.name;
      ChoppedPieces.transform.position = transform.position;
    }

    if (NumOfSlices > 0)
    {
      GameObject currentSlice;
      // The first slice is spawned unparented and is parented after 1.2 s, once the container has
      // been moved onto it. Later slices are parented at once, even within those 1.2 s.
      if (ChoppedPieces.transform.childCount == 0 && firstSlice == null)
      {
        currentSlice = firstSlice = Instantiate(Slice, sliceTrans.position, sliceTrans.rotation , null);
        StartCoroutine(FirstChildParenting(1.2f , currentSlice));
      }
      else
        currentSlice = Instantiate(Slice, sliceTrans.position, sliceTrans.rotation , ChoppedPieces.transform);
      // The slice keeps its Rigidbody for 1 s, then loses it.
      Destroy(currentSlice.GetComponent<Rigidbody>(), 1f); //Removing RigidBody From Generated Slice
      // Each slice trims sliceZScale off z: z 0.8 with sliceZScale 0.2 leaves 0.6.
      transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z - sliceZScale);
      NumOfSlices--;
    }
    // Checked after the decrement, so the call that spawns the last slice also schedules the
    // container setup 1.5 s later; Invoke finds that method by its name.
    if (NumOfSlices == 0)
    {
      Invoke("MakingChoppedBunchPickable", 1.5f);
    }
  }

  public void MakingChoppedBunchPickable()
  {
    BoxCollider bc = ChoppedPieces.AddComponent<BoxCollider>();
    bc.isTrigger = true;
    bc.size = new Vector3(0.2f, 0.2f, 0.2f);
    BoxCollider bc1 = ChoppedPieces.AddComponent<BoxCollider>();
    bc1.size = new Vector3(0.2f, 0.2f, 0.2f);
    ChoppedPieces.tag = "Pickable";
    pickable = ChoppedPieces.AddComponent<Pickable>();
    pickable.holdAnimationIndex = 2;
    pickable.holdChildIndex = 12;

    Ingredient ingre = ChoppedPieces.AddComponent<Ingredient>();
    ingre.enabled = false;
    // Ingredient declares its own name field, which hides the inherited Object.name, so this sets
    // that field and leaves the object's name alone.
    ingre.name = ingredientName;

    pickable.OnPicked = new UnityEvent();
    pickable.OnDropped = new UnityEvent();
    pickable.OnPicked.AddListener(ingre.DisableMe);
    pickable.OnPicked.AddListener(InvSpawnChoppedObjectInPlayerHand);
    pickable.OnDropped.AddListener(ingre.EnableMe);
    pickable.OnDropped.AddListener(InvOffChoppedObjectInPlayerHand);
    Dialogue.DLG.UpdateDlg("Place Chopped " +gameObject.name+" In Plate");
    if (ChoppingIndicatorTrack.track != null)
      ChoppingIndicatorTrack.track.curChopped = pickable;
  }

  private IEnumerator FirstChildParenting(float delay, GameObject sliceClone)
  {
    yield return new WaitForSeconds(delay);
    ChoppedPieces.transform.position = sliceClone.transform.position;
    sliceClone.transform.parent = ChoppedPieces.transform;
  }

  public void SliceCounter()
  {
    // E.g. z 1.0 and sliceZScale 0.2: the float quotient may come out as 4.9999, Convert.ToInt32
    // rounds it to 5, and the count becomes 4.
    NumOfSlices = System.Convert.ToInt32(transform.localScale.z / sliceZScale) - 1;
  }

  public void LastSliceInclusion()
  {
    transform.parent = ChoppedPieces.transform;
    transform.tag = "Untagged";
  }
  public void DecreaseScaleOnPick()
  {
    ChoppedPieces.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
  }

  public void ResetScaleOnPick()
  {
    ChoppedPieces.transform.localScale = Vector3.one;
  }

  public void InvSpawnChoppedObjectInPlayerHand()
  {
    Invoke("SpawnChoppedObjectInPlayerHand", 0.2f);
  }

  public void InvOffChoppedObjectInPlayerHand()
  {
    Invoke("OffChoppedObjectInPlayerHand", 0.2f);
  }
  public void SpawnChoppedObjectInPlayerHand()
  {
    DecreaseScaleOnPick();
    if (pickable.LeftGoingToPick)
    {
      ChoppedObjectInPlayerLeftHand.SetActive(true);
    }
    else
    {
      ChoppedObjectInPlayerRightHand.SetActive(true);
    }
  }

  public void OffChoppedObjectInPlayerHand()
  {
    ResetScaleOnPick();
    ChoppedObjectInPlayerLeftHand.SetActive(false);
    ChoppedObjectInPlayerRightHand.SetActive(false);
  }
}
