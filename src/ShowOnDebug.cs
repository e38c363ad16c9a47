/*
 * Deactivates its GameObject at Start unless Debug.isDebugBuild is true, so attached objects show
 * only in development builds.
 */
using UnityEngine;

public class ShowOnDebug : MonoBehaviour
{
    private void Start()
    {
        if (!Debug.isDebugBuild)
        {
            gameObject.SetActive(false);
        }
    }
}
