/*
 * An empty component; it adds no behaviour beyond being attachable to an object.
 */
using UnityEngine;

namespace SnakeVsColors.Runtime.Components.InterfaceComponents
{
    public class StartEndless : MonoBehaviour
    {
    }
}
