// Stand-ins for third-party game assets (Invector's third-person controller, a map marker, an orbit
// camera) and DOTween's namespace: only what the scripts touch, with no movement or camera work.
using UnityEngine;

namespace Invector.vCharacterController
{
    public class vThirdPersonController : MonoBehaviour
    {
        public static vThirdPersonController instance;
        public bool isCrouching;

        void Awake()
        {
            instance = this;
        }
    }
}

namespace DG.Tweening
{
    // The scripts only import this namespace; nothing of it is called.
    internal static class DOTween { }
}

public class MapMarker : MonoBehaviour
{
    public bool isActive = true;
}

public class OrbitCamera : MonoBehaviour
{
    void OnEnable()
    {
        Debug.Log("OrbitCamera " + name + " enabled");
    }
}
