/*
 * An empty component marked ExecuteInEditMode. It declares no fields or methods, so it runs no
 * code of its own.
 */
using UnityEngine;

namespace SnakeVsColors.Editing.Components
{
    [ExecuteInEditMode]
    public class DrawPathSpawners : MonoBehaviour
    {
    }
}
