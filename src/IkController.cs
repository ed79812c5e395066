using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Holds the chef's left and right IK points. ChefController is looked up on the same object.
/// </summary>
public class IkController : MonoBehaviour
{
    
  //-------------------------------------------//
  public Transform LeftIkPos;
  public Transform RightIkPos;
  public ChefController myController;
    Coroutine one;
    Coroutine two;
    Coroutine three;
    Coroutine four;

  // Use this for initialization
  void Start()
  {
    myController = GetComponent<ChefController>();
  }

  //-------------------------------------------//

  // Update is called once per frame
  void Update()
  {

  }
}
