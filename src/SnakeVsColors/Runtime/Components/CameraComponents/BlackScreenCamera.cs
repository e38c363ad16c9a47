/*
 * Keeps one camera object alive across scene loads, starting inactive, and lets any code toggle it
 * through the static Show and Hide. Both do nothing until an instance has run Awake, and each
 * Awake overwrites Instance, so the last one to wake is the one toggled.
 */
using UnityEngine;

namespace SnakeVsColors.Runtime.Components.CameraComponents
{
    public class BlackScreenCamera : MonoBehaviour
    {
        public static BlackScreenCamera Instance { get; private set; }

        public static void Show()
        {
            if (Instance != null)
            {
                Instance.gameObject.SetActive(true);
            }
        }

        public static void Hide()
        {
            if (Instance != null)
            {
                Instance.gameObject.SetActive(false);
            }
        }

        public void Awake()
        {
            DontDestroyOnLoad(gameObject);

            gameObject.SetActive(false);
            
            Instance = this;
        }
    }
}
