// Stand-in for the Standard Assets first-person controller (the player): SetRotation turns it,
// CantMove sets whether it may walk, HoldCameraPosition holds its camera where it is.
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class FirstPersonController : MonoBehaviour
    {
        public bool cantMove;
        public bool cameraHeld;

        public void SetRotation(Quaternion rotation) { transform.rotation = rotation; }
        public void CantMove(bool value) { cantMove = value; }
        public void HoldCameraPosition(bool value) { cameraHeld = value; }

        /// <summary>Stand-in only: the player walks to a place, unless he may not move.</summary>
        public void Walk(Vector3 position)
        {
            if (!cantMove) transform.position = position;
        }
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>Named by a script's using only; nothing is called on it.</summary>
    public static class CrossPlatformInputManager { }
}
