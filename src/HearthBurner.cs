/*
 * Toggles a burner knob when a "PickingHand" trigger enters while goingToTurn is set and no turn
 * is running. It flips State, flags the chef's controller and rotates the knob toward one of two
 * local rotations. On arrival the fire object follows State and both flags reset, so the next
 * toggle needs goingToTurn set again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HearthBurner : MonoBehaviour
{
  
  //---------------------------------------------------------------//
  public bool State;
  public bool goingToTurn;
  public Transform IkPos;
  public GameObject Fire;
  //---------------------------------------------------------------//
  [Header("Internal")]
  public bool Processing;
 

  // Use this for initialization
  void Start()
  {

  }

  //----------------------------------------------------------------//

  void OnTriggerEnter(Collider collider){
  if(collider.CompareTag("PickingHand") && !Processing && goingToTurn){
    Processing = true;
    ChefController c = collider.GetComponentInParent<ChefController>();
	  c.brunerGrabed = true;
    if(State){
      State = false;
      StartCoroutine(BurnerTurn(new Vector3(0f , -180f ,0f) , 90f));
    }
    else{
      State = true;
      StartCoroutine(BurnerTurn(new Vector3(90f , -180f ,0f) , 90f));
    }
	}
  }


  IEnumerator BurnerTurn(Vector3 targetRotation  , float speed){
    Quaternion _targetRotation = Quaternion.Euler(targetRotation);
    // Stops within 0.1°; at speed 90°/s a 90° turn takes about one second.
    while(!GeneralMethods.CompareRotation(transform.localRotation , _targetRotation , 0.1f)){
      transform.localRotation = Quaternion.RotateTowards(transform.localRotation , _targetRotation , speed * Time.deltaTime);
      yield return null;
    }
    Fire.SetActive(State);
    goingToTurn = false;
    Processing = false;
  }



}
