using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Something that an oven with the same ovenInd can bake for bakingTime seconds.
/// </summary>
public class BakeObject : MonoBehaviour
{
    public float bakingTime;
    public int ovenInd;
    public bool Baked;
    public UnityEvent OnBakingCompleted;

    public void BakingCompleted()
    {
        Baked = true;
        if (OnBakingCompleted != null)
            OnBakingCompleted.Invoke();
    }
}
