/*
 * Static helpers that compare rotations, positions and floats against a threshold, each inclusive
 * at the boundary, plus a recursive setter for a hierarchy's layer.
 */
using UnityEngine;

public class GeneralMethods{

  public static bool CompareRotation(Quaternion a , Quaternion b , float threshold){
    if(Quaternion.Angle(a,b) <= threshold)
      return true;
    else
      return false;
  }


  public static bool ComparePosition(Vector3 a , Vector3 b ,float threshold){
    if(Vector3.Distance(a,b) <= threshold)
      return true;
    else
      return false;
  }


  public static bool SharpApproximation(float a , float b , float threshold){
    if(Mathf.Abs(a-b) > threshold)
      return false;
    else
      return true;
  }

  public static void ChangeLayer(GameObject obj , string layer , bool ApplyOnChildren){
    int layerNumber = LayerMask.NameToLayer(layer);
    obj.layer = layerNumber;
    if(ApplyOnChildren){
      for(int i = 0; i < obj.transform.childCount;i++){
        Transform trans = obj.transform.GetChild(i);
        // A child with children of its own is passed to the recursive call, which sets its layer
        // too; leaf children are set directly, so every descendant ends on the layer.
        if(trans.childCount > 0){
          ChangeLayer(trans.gameObject , layer , ApplyOnChildren);
        }
        else
          trans.gameObject.layer = layerNumber;
      }
    }
  }


}
