/*
 * Replaces every open scene with the scene at build index 0.
 */
using UnityEngine.SceneManagement;

namespace SnakeVsColors.Runtime.Utilities.GameUtilities
{
    public static class LoadMainMenu
    {
        public static void Perform()
        {
            SceneManager.LoadScene( 0, LoadSceneMode.Single );
        }
    }
}
