using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Points an indicator object at each target in its list, following the targets every frame.
/// </summary>
public class LevelIndicatorManager : MonoBehaviour
{
    public static LevelIndicatorManager lvlIndMgr;
    public GameObject indicator;
    public float height;
    public List<Transform> targets = new List<Transform>();
    public List<GameObject> indicators = new List<GameObject>();

    void Awake()
    {
        // First instance wins; later ones do not replace the static reference.
        if (lvlIndMgr == null) {
            lvlIndMgr = this;
        }
    }

    void Update()
    {
        for (int i = 0; i < indicators.Count && i < targets.Count; i++) {
            if (targets[i] != null) {
                indicators[i].transform.position = targets[i].position + Vector3.up * height;
            }
        }
    }

    public void AddToList(Transform target)
    {
        targets.Add(target);
    }

    public void AddZeroReplacingIndicator(Transform target)
    {
        ReplaceIndicator(0, target);
    }

    public void AddOneReplacingIndicator(Transform target)
    {
        ReplaceIndicator(1, target);
    }

    public void AddTwoReplacingIndicator(Transform target)
    {
        ReplaceIndicator(2, target);
    }

    /// <summary>
    /// Puts the target in the slot in place of what was there, and shows the list.
    /// </summary>
    public void ReplaceIndicator(int slot, Transform target)
    {
        while (targets.Count <= slot) {
            targets.Add(null);
        }
        targets[slot] = target;
        UpdateIndicator();
    }

    /// <summary>
    /// One indicator object per target: shown over it while it has a target, hidden otherwise.
    /// </summary>
    public void UpdateIndicator()
    {
        while (indicators.Count < targets.Count) {
            indicators.Add(Instantiate(indicator, transform.position, Quaternion.identity, transform));
        }
        for (int i = 0; i < indicators.Count; i++) {
            indicators[i].SetActive(i < targets.Count && targets[i] != null);
        }
        Update();
    }

    public void ClearIndicators()
    {
        targets.Clear();
        UpdateIndicator();
    }
}
