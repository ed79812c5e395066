// Stand-in for the tween package's TweenPosition and TweenRotation: move their object's local position
// or rotation between from and to over duration, forward or in reverse, frame by frame.
using UnityEngine;

public abstract class Tweener : MonoBehaviour
{
    public float duration = 1f;
    public float factor;
    int direction;

    public void PlayForward() { direction = 1; }
    public void PlayReverse() { direction = -1; }
    public void ResetToBeginning()
    {
        factor = 0f;
        Apply(0f);
    }

    void Update()
    {
        if (direction == 0) return;
        factor = Mathf.Clamp01(factor + direction * Time.deltaTime / duration);
        Apply(factor);
        if (factor == 0f || factor == 1f) direction = 0;
    }

    protected abstract void Apply(float t);
}

public class TweenPosition : Tweener
{
    public Vector3 from, to;
    protected override void Apply(float t) { transform.localPosition = Vector3.Lerp(from, to, t); }
}

public class TweenRotation : Tweener
{
    public Vector3 from, to;
    protected override void Apply(float t) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, t)); }
}
