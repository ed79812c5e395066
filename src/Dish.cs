/*
 * Steps through a recipe as ingredients land in this dish's trigger. Only the ingredient named by
 * the current step is accepted and snapped onto that step's hint; then the next step's hint,
 * guidance text and hand watchers are set up. The watchers are coroutines that wait for the chef
 * to hold the needed ingredient in either hand, then add a level indicator on the hint. curNumIng
 * is the shared step index, and recipePrepared turns true once it reaches the end of Recipee.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class RequiredIngredients
{
	public bool added;
	public string RecipeIng;
	public bool Dummy;
	public GameObject Hint;
	public string Guidence;
	public UnityEvent OnIngredientAdd;
}

public class Dish : MonoBehaviour
{
	public RequiredIngredients[] Recipee;
	public string[] Recipe;
	public int curNumIng;
	public List<Ingredient> addedIngs;

	public bool recipePrepared;

	public ChefController chef;
	public bool indicatorOn;
	public int indicatorInd;
	public bool ReplacingInd;

	Pickable pickedInfo;
	Coroutine leftHandCheck;
	Coroutine rightHandCheck;


	// Use this for initialization
	void Start ()
	{
		curNumIng = 0;
		// Start reads Recipee[0], so the recipe needs at least one step.
		if (!string.IsNullOrEmpty (Recipee [curNumIng].Guidence)) {
			Dialogue.DLG.UpdateDlg (Recipee [curNumIng].Guidence);
		}
		if (indicatorOn && Recipee [curNumIng].Hint != null) {
			leftHandCheck = StartCoroutine (checkIngredientPickingInLeftHand (Recipee [curNumIng]));
			rightHandCheck = StartCoroutine (checkIngredientPickingInRightHand (Recipee [curNumIng]));
		}
		addedIngs = new List<Ingredient> ();

	}

	//Events

	void OnTriggerEnter (Collider collider)
	{
		if (collider.GetComponent<Ingredient> ()) {
			Ingredient tempInfo = collider.GetComponent<Ingredient> ();

			// Skips disabled ingredients, the one just added, any trigger after the last step, and
			// any ingredient whose object name differs from the current step's.
			if (!tempInfo.enabled) {
				return;
			}
			if (addedIngs.Count > 0) {
				if (tempInfo == addedIngs [addedIngs.Count - 1]) {
					return;
				}
			}
			if (curNumIng >= Recipee.Length) {
				return;
			}
			if (!tempInfo.name.Equals (Recipee [curNumIng].RecipeIng)) {
				return;
			}
			// Removing the Rigidbody stops physics from moving the ingredient off the pose it is
			// snapped to below.
			if (collider.GetComponent<Rigidbody> ()) {
				Destroy (collider.GetComponent<Rigidbody> ());
			}


			// The hand watchers only exist when indicatorOn and a step with a hint has started
			// them, and they belong to the step just finished.
			if (indicatorOn && leftHandCheck != null) {
				StopCoroutine (leftHandCheck);
				StopCoroutine (rightHandCheck);
			}
			// addedIngs keeps accepted ingredients in order, and its last entry is what blocks a
			// repeat trigger above.
			addedIngs.Add (tempInfo);
			Recipee [curNumIng].added = true;
			if (Recipee [curNumIng].OnIngredientAdd != null) {
				Recipee [curNumIng].OnIngredientAdd.Invoke ();
				// Dummy steps hide the ingredient once the step's event has run.
				if (Recipee [curNumIng].Dummy) {
					tempInfo.gameObject.SetActive (false);
				}
			}

			if (Recipee [curNumIng].Hint != null) {
				collider.transform.position = Recipee [curNumIng].Hint.transform.position;
				collider.transform.rotation = Recipee [curNumIng].Hint.transform.rotation;
				Recipee [curNumIng].Hint.SetActive (false);
			}
			curNumIng++;
			// With three steps, the third accepted ingredient takes curNumIng to 3 and marks the
			// dish prepared.
			if (curNumIng == Recipee.Length) {
				recipePrepared = true;
			} else {
				if (Recipee [curNumIng].Hint != null) {
					Recipee [curNumIng].Hint.SetActive (true);
					// Tagging the next hint Dropable lets CrossHair offer a drop when a full hand
					// aims at it.
					Recipee [curNumIng].Hint.tag = "Dropable";
					if (indicatorOn) {
						leftHandCheck = StartCoroutine (checkIngredientPickingInLeftHand (Recipee [curNumIng]));
						rightHandCheck = StartCoroutine (checkIngredientPickingInRightHand (Recipee [curNumIng]));

					}
				}

			}
			if (curNumIng < Recipee.Length) {
				if (!string.IsNullOrEmpty (Recipee [curNumIng].Guidence)) {
					Dialogue.DLG.UpdateDlg (Recipee [curNumIng].Guidence);
				}
			}

		}
	}

	void CheckDishPrepared ()
	{
		bool ing = false;
		// Compares Recipe with addedIngs position by position, so order matters. addedIngs must
		// hold at least Recipe.Length entries, and an empty Recipe leaves the dish unprepared.
		for (int i = 0; i < Recipe.Length; i++) {
			if (Recipe [i].Equals (addedIngs [i].name)) {
				ing = true;
			} else {
				ing = false;
				break;
			}
		}
		if (ing) {
			recipePrepared = true;
			if (leftHandCheck != null) {
				StopCoroutine (leftHandCheck);
			}
			if (rightHandCheck != null) {
				StopCoroutine (rightHandCheck);
			}
		} else {
			recipePrepared = false;
		}
	}

	/// <summary>
	/// Loops until one of two things happens. If the hand holds the current step's ingredient, an
	/// indicator is added on the step's hint. If the hand empties and that step is marked added,
	/// the loop ends. Any other held object just waits for the hand to clear.
	/// </summary>
	IEnumerator checkIngredientPickingInRightHand (RequiredIngredients ing)
	{
		bool done = false;
		while (!done) {

			yield return new WaitUntil (() => chef.curPicked != null);
			if (chef.curPicked.GetComponent<Ingredient> ()) {
				if (chef.curPicked.GetComponent<Ingredient> ().name == Recipee [curNumIng].RecipeIng) {

					if (ReplacingInd) {
						// indicatorInd picks one of three replacing indicators; any other value
						// adds none.
						switch (indicatorInd) {
						case 0:
							LevelIndicatorManager.lvlIndMgr.AddZeroReplacingIndicator (Recipee [curNumIng].Hint.transform);
							break;
						case 1:
							LevelIndicatorManager.lvlIndMgr.AddOneReplacingIndicator (Recipee [curNumIng].Hint.transform);
							break;
						case 2:
							LevelIndicatorManager.lvlIndMgr.AddTwoReplacingIndicator (Recipee [curNumIng].Hint.transform);
							break;
						}
					} else {
						LevelIndicatorManager.lvlIndMgr.AddToList (Recipee [curNumIng].Hint.transform);
						LevelIndicatorManager.lvlIndMgr.UpdateIndicator ();
					}
					done = true;

				} else {
					yield return new WaitUntil (() => chef.curPicked == null);
					if (ing.added) {
						done = true;
					} else {
						done = false;
					}
				}
			} else {
				yield return new WaitUntil (() => chef.curPicked == null);
				if (ing.added) {
					done = true;
				} else {
					done = false;
				}
			}
		}
	}

	/// <summary>
	/// Mirror of the right-hand watcher, reading chef.leftCurPicked.
	/// </summary>
	IEnumerator checkIngredientPickingInLeftHand (RequiredIngredients ing)
	{
		bool done = false;
		while (!done) {

			yield return new WaitUntil (() => chef.leftCurPicked != null);
			if (chef.leftCurPicked.GetComponent<Ingredient> ()) {
				if (chef.leftCurPicked.GetComponent<Ingredient> ().name == Recipee [curNumIng].RecipeIng) {

					if (ReplacingInd) {
						switch (indicatorInd) {
						case 0:
							LevelIndicatorManager.lvlIndMgr.AddZeroReplacingIndicator (Recipee [curNumIng].Hint.transform);
							break;
						case 1:
							LevelIndicatorManager.lvlIndMgr.AddOneReplacingIndicator (Recipee [curNumIng].Hint.transform);
							break;
						case 2:
							LevelIndicatorManager.lvlIndMgr.AddTwoReplacingIndicator (Recipee [curNumIng].Hint.transform);
							break;
						}
					} else {
						LevelIndicatorManager.lvlIndMgr.AddToList (Recipee [curNumIng].Hint.transform);
						LevelIndicatorManager.lvlIndMgr.UpdateIndicator ();
					}
					done = true;

				} else {
					yield return new WaitUntil (() => chef.leftCurPicked == null);
					if (ing.added) {
						done = true;
					} else {
						done = false;
					}
				}
			} else {
				yield return new WaitUntil (() => chef.leftCurPicked == null);
				if (ing.added) {
					done = true;
				} else {
					done = false;
				}
			}
		}
	}
}
