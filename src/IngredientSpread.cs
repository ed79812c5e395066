/*
 * Starts and stops spreading an ingredient the chef holds. SpreadIngredients looks for an
 * IngredientToSpread in the left hand first, then the right. It points that hand's stick target at
 * an IK position and lerps the hand's weight to 1. Only after that does it start dropping pieces
 * and enable the IK position's Animator. EndSpreading undoes this for both hands and clears both
 * stick targets. The lerps run on the ChefController, so they are stopped through it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IngredientSpread : MonoBehaviour
{

    //--------------------------------------------//
  public Transform LeftIkPos;
  public Transform RightIkPos;
  public IngredientToSpread ingToSprd;
  public ChefController myController;

  //--------------------------------------------//
  Coroutine leftHandPLerp;
  Coroutine leftHandRLerp;
  Coroutine rightHandPLerp;
  Coroutine rightHandRLerp;
  private bool spreading;
  // Use this for initialization
  void Start () {
    myController = GetComponent<ChefController>();
	}

  //---------------------------------------------//

  public void SpreadIngredients(){
    StartCoroutine(SpreadProcessing());
  }

  IEnumerator SpreadProcessing(){
    // When both hands hold a spreadable item, the left one is used.
    if(myController.leftCurPicked != null && myController.leftCurPicked.GetComponent<IngredientToSpread>()){
      ingToSprd = myController.leftCurPicked.GetComponent<IngredientToSpread>();
      myController.leftStickTarget = LeftIkPos;
      if(leftHandPLerp != null)
        myController.StopCoroutine(leftHandPLerp);
      leftHandPLerp = myController.StartCoroutine(myController.LerpLeftPWeight(1f, 3, 0.01f));
      // Set before the wait, so EndSpreading acts even while the hand is still reaching.
      spreading = true;
      yield return leftHandPLerp;
      ingToSprd.Spread(true);
      LeftIkPos.GetComponent<Animator>().enabled = true;
    }
    else if(myController.curPicked != null && myController.curPicked.GetComponent<IngredientToSpread>()){
      ingToSprd = myController.curPicked.GetComponent<IngredientToSpread>();
      myController.rightStickTarget = RightIkPos;
      if(rightHandPLerp != null)
        myController.StopCoroutine(rightHandPLerp);
      rightHandPLerp = myController.StartCoroutine(myController.LerpRightPWeight(1f, 3, 0.01f));
       spreading = true;
       yield return rightHandPLerp;
      ingToSprd.Spread(true);
      RightIkPos.GetComponent<Animator>().enabled = true;
    }
    else{
	 WarningText.warning.ShowWarning("Pick Up Any Ingredient First." , 2f);
    }
  }

  public void EndSpreading()
  {
    // Without a started spread this returns, leaving the chef's targets untouched.
    if (!spreading)
      return;
    if(ingToSprd != null){
      if(leftHandPLerp != null)
        myController.StopCoroutine(leftHandPLerp);
      if(rightHandPLerp != null)
          myController.StopCoroutine(rightHandPLerp);
      spreading = false;
      ingToSprd.Spread(false);
      RightIkPos.GetComponent<Animator>().enabled = false;
      LeftIkPos.GetComponent<Animator>().enabled = false;
      // Lerps both sides back to 0 and clears both stick targets; the lerps are kept as the chef's
      // handles too, so the next reach or drop stops them.
      rightHandPLerp = myController.rightHandPLerp = myController.StartCoroutine(myController.LerpRightPWeight(0f, 3, 0.01f));
      leftHandPLerp = myController.leftHandPLerp = myController.StartCoroutine(myController.LerpLeftPWeight(0f, 3, 0.01f));
      myController.leftStickTarget = null;
      myController.rightStickTarget = null;
    }
  }

}
