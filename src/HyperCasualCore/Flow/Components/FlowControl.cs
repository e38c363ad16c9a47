using UnityEngine;

namespace HyperCasualCore.Flow.Components
{
    // Hosts coroutines that must outlive the object that started them.
    public class FlowControl : MonoBehaviour
    {
    }
}
