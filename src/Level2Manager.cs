/*
 * Runs level two as one coroutine that waits on each step in turn. The steps are: the recipe is
 * prepared, sauce and ketchup are picked up and spread, the player leaves the saucing spot and
 * enters the spreading spot, chicken and onion are picked up and spread, and the pizza is picked
 * up, placed in the oven and the door closed. Each step updates the dialogue line and moves the
 * indicator on. Baking goes to a BakeObject added at runtime. When it completes, the raw pizza is
 * swapped for the baked one and order placing starts. PutToBake sets the flag the oven step waits
 * on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Level2Manager : MonoBehaviour
{
  //----------------------------//
  //Public Variables
  public Dish thisLvlDish;
  public Transform pizaSauce;
  public Transform ketchUp;
  public IngredientToSpread chicken;
  public IngredientToSpread onion;
  public GameObject OrgPizza;
  public GameObject BakedPizza;
  public PlaceNHold saucingPositionParticles;
  public Animator SaucingBtnEndAction;
  public PlaceNHold spreadingPositionParticles;
  public Animator IngBtnEndAction;
  public Transform levelStartIndicator;
  public Transform pizaSauceBottle;
  public Transform ketchUpBottle;
  public Transform chickenIng;
  public Transform onionIng;
  public ChefController chef;
  public OpenningObject ovenDoor;
  public Transform pizaBakingPlace;
  public bool pizaPlaceToBake;
  public Transform OvenDoorIkPos;

  //-----------------------------//
  bool left;
  bool right;
  // Use this for initialization
  void Start()
  {
    StartCoroutine(Processing());
    Manager.manager.AddIndicatorTarget(levelStartIndicator, 0);
  }

  IEnumerator Processing()
  {
    yield return new WaitUntil(() => thisLvlDish.recipePrepared);
    Dialogue.DLG.UpdateDlg("Pick Up Orange Pizza Sauce Bottle & Put Pizza Sauce On Dough");
    LevelIndicatorManager.lvlIndMgr.AddZeroReplacingIndicator(pizaSauceBottle);

    //Wait Until Chef Pickup Sauce Bottle
    yield return new WaitUntil(() => (chef.curPicked != null && chef.curPicked.transform == pizaSauceBottle) || (chef.leftCurPicked != null && chef.leftCurPicked.transform == pizaSauceBottle));
    Manager.manager.RemoveAllIndicators();
    // Done once the squared local scale exceeds 3: a uniform scale of 1 gives exactly 3 and does
    // not pass, while (1.01, 1, 1) does.
    yield return new WaitUntil(() => pizaSauce.localScale.sqrMagnitude > 3);

    Dialogue.DLG.UpdateDlg("Pick Up Red Ketch Up Bottle & Add Ketch Up In Pizza");
    LevelIndicatorManager.lvlIndMgr.AddZeroReplacingIndicator(ketchUpBottle);
    // Either hand counts, matched by transform.
    yield return new WaitUntil(() => (chef.curPicked != null && chef.curPicked.transform == ketchUpBottle) || (chef.leftCurPicked != null && chef.leftCurPicked.transform == ketchUpBottle));
    Manager.manager.RemoveAllIndicators();
    yield return new WaitUntil(() => ketchUp.localScale.sqrMagnitude > 3);

    Dialogue.DLG.UpdateDlg("Pizza Saucing Done. Leave Saucing Position");
    // The same sauce-style wait then repeats for the spreading spot, entered only after the
    // saucing spot is left.
    saucingPositionParticles.TaskCompleted = true;
    SaucingBtnEndAction.enabled = true;

    yield return new WaitUntil(() => !saucingPositionParticles.plyrIn);
    Dialogue.DLG.UpdateDlg("Take Position & Spread Ingredients On Pizza");
    spreadingPositionParticles.gameObject.SetActive(true);
    yield return new WaitUntil(() => spreadingPositionParticles.plyrIn);

    Dialogue.DLG.UpdateDlg("Pick Up Chicken Pieces & Add In Pizza");
    LevelIndicatorManager.lvlIndMgr.AddZeroReplacingIndicator(chickenIng);
    yield return new WaitUntil(() => (chef.curPicked != null && chef.curPicked.transform == chickenIng) || (chef.leftCurPicked != null && chef.leftCurPicked.transform == chickenIng));
    Manager.manager.RemoveAllIndicators();
    // spreadedOnce turns true after the first drop, so one piece is enough.
    yield return new WaitUntil(() => chicken.spreadedOnce);

    Dialogue.DLG.UpdateDlg("Pick Up Onion & Add In Pizza");
    LevelIndicatorManager.lvlIndMgr.AddZeroReplacingIndicator(onionIng);
    yield return new WaitUntil(() => (chef.curPicked != null && chef.curPicked.transform == onionIng) || (chef.leftCurPicked != null && chef.leftCurPicked.transform == onionIng));
    Manager.manager.RemoveAllIndicators();
    yield return new WaitUntil(() => onion.spreadedOnce);
    spreadingPositionParticles.TaskCompleted = true;
    yield return new WaitForSeconds(1f);
    Dialogue.DLG.UpdateDlg("All Ingredients Are Added. Now Pick Up Pizza Pan & Put It For Baking.");
    IngBtnEndAction.enabled = true;

    // Needs at least two BoxColliders on OrgPizza; the first two are enabled.
    BoxCollider[] colliders = OrgPizza.GetComponents<BoxCollider>();
    colliders[0].enabled = true;
    colliders[1].enabled = true;
    OrgPizza.GetComponent<Pickable>().enabled = true;

    // The pizza bakes for 15 s in oven index 1; completion calls changePizzaOnBake.
    BakeObject pizaBakeInfo = OrgPizza.AddComponent<BakeObject>();
    pizaBakeInfo.OnBakingCompleted = new UnityEvent();
    pizaBakeInfo.OnBakingCompleted.AddListener(changePizzaOnBake);
    pizaBakeInfo.bakingTime = 15f;
    pizaBakeInfo.ovenInd = 1;
    LevelIndicatorManager.lvlIndMgr.AddZeroReplacingIndicator(OrgPizza.transform);
    // The indicator moves from the pizza to the baking place once the door opens, then to the door
    // handle once the pizza is placed.
    yield return new WaitUntil(() => ovenDoor.Info.FridgeOpened);
    LevelIndicatorManager.lvlIndMgr.AddZeroReplacingIndicator(pizaBakingPlace);
    yield return new WaitUntil(() => pizaPlaceToBake);

    LevelIndicatorManager.lvlIndMgr.AddZeroReplacingIndicator(OvenDoorIkPos);
    // Closing the door clears the indicators and ends this coroutine; the rest continues in
    // changePizzaOnBake.
    yield return new WaitUntil(() => !ovenDoor.Info.FridgeOpened);
    Manager.manager.RemoveAllIndicators();
  }

  /// <summary>
  /// Swaps the raw pizza for the baked one, points at it and starts order placing.
  /// </summary>
  void changePizzaOnBake()
  {
    OrgPizza.SetActive(false);
    BakedPizza.SetActive(true);
    Dialogue.DLG.UpdateDlg("Pizza Is Baked. Serve The Pizza To Customers.");
    LevelIndicatorManager.lvlIndMgr.AddZeroReplacingIndicator(BakedPizza.transform);
    Manager.manager.OrderPlacing();
  }

  public void PutToBake()
  {
    pizaPlaceToBake = true;
  }

  public void PointToOrderPlacingPosition()
  {
    LevelIndicatorManager.lvlIndMgr.AddZeroReplacingIndicator(Manager.manager.generalOrderPlacingPositions);
  }

  /// <summary>
  /// Waits until either hand holds a Sauce, then runs one checker per hand until either finds a
  /// Sauce whose name matches, and stops both.
  /// </summary>
  IEnumerator WaitUntilSaucePicked(string name)
  {
    yield return new WaitUntil(() => chef.curPicked.GetComponent<Sauce>() != null || chef.leftCurPicked.GetComponent<Sauce>() != null);
    left = false;
    right = false;
    Coroutine l = StartCoroutine(LefthandSauceCheck(name));
    Coroutine r = StartCoroutine(RighthandSauceCheck(name));
    yield return new WaitUntil(() => left || right);
    StopCoroutine(l);
    StopCoroutine(r);
  }

  /// <summary>
  /// Clears left, waits for a Sauce in the left hand, and on a matching name sets left and ends.
  /// Otherwise it waits until that hand's Sauce changes and starts a fresh check.
  /// </summary>
  IEnumerator LefthandSauceCheck(string name)
  {
    Sauce s = null;
    left = false;
    yield return new WaitUntil(() => chef.leftCurPicked.GetComponent<Sauce>() != null);
    s = chef.leftCurPicked.GetComponent<Sauce>();
    if (s.name == name)
    {
      left = true;
      yield break;
    }
    yield return new WaitUntil(() => chef.leftCurPicked.GetComponent<Sauce>() != s);
    StartCoroutine(LefthandSauceCheck(name));
  }

  /// <summary>
  /// Mirrors the left-hand check using curPicked and the right flag.
  /// </summary>
  IEnumerator RighthandSauceCheck(string name)
  {
    Sauce s = null;
    right = false;
    yield return new WaitUntil(() => chef.curPicked.GetComponent<Sauce>() != null);
    s = chef.curPicked.GetComponent<Sauce>();
    if (s.name == name)
    {
      right = true;
      yield break;
    }
    yield return new WaitUntil(() => chef.curPicked.GetComponent<Sauce>() != s);
    StartCoroutine(RighthandSauceCheck(name));
  }


}
