using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IngredientToSpread : MonoBehaviour {

  //------------------------------//
  public GameObject obj;
  public float delay;

  //------------------------------//
  public bool spreading;
  public bool spreadedOnce;
  // Use this for initialization
  void Start () {
		
	}

  //-------------------------------//

  public void Spread(bool status){
    // A loop still waiting out its delay ends here, so a quick restart runs only one.
    StopAllCoroutines();
    spreading = status;
    if(spreading)
      StartCoroutine(SpreadingProcess());
  }

  /// <summary>
  /// Drops one piece at once and then one every delay seconds until spreading is false.
  /// spreadedOnce stays true afterwards.
  /// </summary>
  IEnumerator SpreadingProcess(){
    while(spreading){
      Drop();
      spreadedOnce = true;
      yield return new WaitForSeconds(delay);
    }
  }

  public void Drop(){
    GameObject followObj = Instantiate(obj , transform.position , Quaternion.identity);
    // The dropped piece has physics for 2 s, then stays where it landed.
    Destroy(followObj.GetComponent<Rigidbody>() , 2f);
  }
}
