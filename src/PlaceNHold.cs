/*
 * Marks a spot where the player can be held in place. Entering the trigger shows the current
 * action button and hides the particles. Leaving hides the button and then either disables the
 * collider, if the task is done, or shows the particles again. TriggerStartAction and
 * TriggerEndAction act only while the player is inside: they fire their event and swap between the
 * two alternate buttons. Hold moves the player here and stops movement, and ReleasePlayer lets the
 * player move again.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityStandardAssets.Characters.FirstPerson;

public class PlaceNHold : MonoBehaviour
{
    [Header("Internal Use")]
    public Transform player;

    public bool TaskCompleted;
    public bool plyrIn;
    public UnityEvent OnStartAction;
    public UnityEvent OnEndAction;
    public GameObject curActBtn;
    public GameObject[] AlternateBtns;
    public GameObject particles;
    // Use this for initialization
    void Awake()
    {
        // Set in both Awake and Start so curActBtn exists before any trigger fires; AlternateBtns
        // needs at least two entries.
        curActBtn = AlternateBtns[0];
    }
    void Start()
    {
        curActBtn = AlternateBtns[0];
    }

    public void TriggerStartAction()
    {
        if (plyrIn)
        {
            OnStartAction.Invoke();
            curActBtn = AlternateBtns[1];
            AlternateBtns[0].SetActive(false);
            AlternateBtns[1].SetActive(true);
        }
    }
    public void TriggerEndAction()
    {
        if (plyrIn)
        {
            OnEndAction.Invoke();
            curActBtn = AlternateBtns[0];
            AlternateBtns[1].SetActive(false);
            AlternateBtns[0].SetActive(true);
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            plyrIn = true;
            player = collider.GetComponentInParent<FirstPersonController>().transform;
            curActBtn.SetActive(true);
            particles.SetActive(false);
        }
    }
    void OnTriggerExit(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            plyrIn = false;
            curActBtn.SetActive(false);
            
              if (TaskCompleted)
              {
                GetComponent<Collider>().enabled = false;
              } else particles.SetActive(true);
        }
    }
    /// <summary>
    /// player is set only by a trigger entry, so this must follow one.
    /// </summary>
    public void Hold()
    {
        player.position = transform.position;
        player.GetComponent<FirstPersonController>().CantMove(true);
    }


    public void ReleasePlayer()
    {
        player.GetComponent<FirstPersonController>().CantMove(false);
    }


    public void SetTaskCompleted(bool value)
    {
        TaskCompleted = value;
    }
}
