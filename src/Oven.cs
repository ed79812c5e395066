/*
 * Collects BakeObjects whose ovenInd matches ind as they enter its trigger and bakes them
 * together. StartBaking finds the shortest baking time and starts a coroutine that ends when that
 * time passes or the oven is opened. The time actually baked is then taken from every tracked
 * item, and each item under one second is completed. Every collider in the trigger is also
 * recorded, so SetParent can carry it with the grill and RevertParent can restore its earlier
 * parent by index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class Oven : MonoBehaviour
{
    public int ind;
    public bool Baking;
    /// <summary>
    /// Holds only BakeObjects whose ovenInd equals ind, with no duplicates.
    /// </summary>
    public List<BakeObject> BakingObject;
    public AudioSource OvenAudioSource;
    public AudioClip timeOutSound;
    public bool EndBaking;
    public bool OvenOpened;
    public BakeObject lowestBakingObject;
    public float lowestTime;

    public Collider ovenTrigger;

    public GameObject particles;

    /// <summary>
    /// OrgParents[i] is the parent that SetParent saved for ObjectsToMoveWithGrill[i], so the two
    /// lists must stay aligned by index.
    /// </summary>
    private List<Transform> OrgParents;
    private List<Transform> ObjectsToMoveWithGrill;
    // Use this for initialization
    void Start()
    {
        OrgParents = new List<Transform>();
        ObjectsToMoveWithGrill = new List<Transform>();
    }

    void OnTriggerEnter(Collider collider)
    {
        // Every collider is recorded here, baking or not, and one that enters twice is added
        // twice.
        ObjectsToMoveWithGrill.Add(collider.transform);
        if (collider.GetComponent<BakeObject>() &&
            collider.GetComponent<BakeObject>().ovenInd == ind && !BakingObject.Contains(collider.GetComponent<BakeObject>()))
        {
            BakingObject.Add(collider.GetComponent<BakeObject>());
        }
    }
    void OnTriggerExit(Collider collider)
    {
        if (collider.GetComponent<BakeObject>())
        {
            BakingObject.Remove(collider.GetComponent<BakeObject>());
        }
        // Its stored parent goes with it, so the others keep theirs by index.
        int index = ObjectsToMoveWithGrill.IndexOf(collider.transform);
        if (index >= 0 && index < OrgParents.Count)
            OrgParents.RemoveAt(index);
        ObjectsToMoveWithGrill.Remove(collider.transform);
    }

    public void StartBaking()
    {
        if (BakingObject.Count == 0)
            return;

        // Starts from the first item's time and keeps the smallest, so for times 5, 8 and 3 the
        // oven bakes for 3 seconds.
        lowestTime = BakingObject[0].bakingTime;
        for (int i = 0; i < BakingObject.Count; i++)
        {
            if (BakingObject[i].bakingTime < lowestTime)
            {
                lowestTime = BakingObject[i].bakingTime;
                lowestBakingObject = BakingObject[i];
            }
        }
        StartCoroutine(DoingBake());
    }


    IEnumerator DoingBake()
    {
        OvenAudioSource.Play();
        Baking = true;
        EndBaking = false;
        OvenAudioSource.Play();
        // The timer sets EndBaking once lowestTime seconds have passed.
        Coroutine timer = StartCoroutine(EndBakingCheck());
        float startTime = Time.time;
        // Opening the oven ends the bake early, before the timer.
        yield return new WaitUntil(() => OvenOpened || EndBaking);
        // This bake's timer stops with it, so it cannot end a later bake.
        StopCoroutine(timer);
        // Only the time actually baked is taken off.
        lowestTime = Time.time - startTime;
        
         OvenAudioSource.Stop();
        // The time-out sound plays only when the timer ended the bake.
        if (!OvenOpened)
            OvenAudioSource.PlayOneShot(timeOutSound);        
        BakeEffectOnAllObjects();
        if(BakingObject.Count > 0)
            BakedEffect(true);
    }

    IEnumerator EndBakingCheck()
    {
        yield return new WaitForSeconds(lowestTime);
        EndBaking = true;

    }

    public void BakedEffect(bool play)
    {
        particles.SetActive(play);
    }

    public void BakeEffectOnAllObjects()
    {

        for (int i = 0; i < BakingObject.Count; i++)
        {
            // Items that fall under 1 second are finished once; for example, 5s and 8s leave 0
            // and 3.
            BakingObject[i].bakingTime -= lowestTime;
            if (BakingObject[i].bakingTime < 1f && !BakingObject[i].Baked)
                BakingObject[i].BakingCompleted();
        }

    }

    public void OvenOpenCloseStatus(bool status)
    {
        OvenOpened = status;
    }

    public void OvenTriggerOnOff(bool state)
    {
        ovenTrigger.enabled = state;
    }

    /// <summary>
    /// Each call appends to OrgParents, so calls must alternate with RevertParent, which clears it.
    /// </summary>
    public void SetParent()
    {
        for (int i = 0; i < ObjectsToMoveWithGrill.Count; i++)
        {
            OrgParents.Add(ObjectsToMoveWithGrill[i].transform.parent);
            ObjectsToMoveWithGrill[i].transform.parent = transform;
        }
    }
    public void RevertParentCall()
    {
        // Invoke calls RevertParent by name 2 seconds later.
        Invoke("RevertParent", 2f);
    }

    public void RevertParent()
    {
        // Stops at the shorter of the two lists.
        for (int i = 0; i < ObjectsToMoveWithGrill.Count && i < OrgParents.Count; i++)
        {
            ObjectsToMoveWithGrill[i].transform.parent = OrgParents[i];
        }
        OrgParents.Clear();
    }
}
