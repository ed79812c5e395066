/*
 * Serializable data for a plate and two sandwiches, with a coroutine that a MonoBehaviour must
 * start. It waits for the plate, disables the plate's collider and shows both hints, then waits
 * for the first sandwich and then the second before setting dishCompleted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RecipeInfo
{
  //---------------------------//
  public Dish Plat;
  public Dish Sandwich1;
  public Dish Sandwich2;
  public GameObject sandwich1Hint;
  public GameObject sandwich2Hint;
  //---------------------------//
  public bool dishCompleted;

  public IEnumerator DishProgression()
  {
    yield return new WaitUntil(() => Plat.recipePrepared);
    Plat.GetComponent<Collider>().enabled = false;
    sandwich1Hint.SetActive(true);
    sandwich2Hint.SetActive(true);
    yield return new WaitUntil(() => Sandwich1.recipePrepared);
    yield return new WaitUntil(() => Sandwich2.recipePrepared);
    dishCompleted = true;
  }
}
