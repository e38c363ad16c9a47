/*
 * Adds the MainMenuDebug scene on top of the open scenes; because of the Conditional attribute,
 * calls to Perform compile away unless DEBUG is defined.
 */
using System.Diagnostics;
using UnityEngine.SceneManagement;

namespace SnakeVsColors.Runtime.Utilities.GameUtilities
{
    public static class LoadMainMenuDebug
    {
        [Conditional( "DEBUG" )]
        public static void Perform()
        {
            SceneManager.LoadScene( "MainMenuDebug", LoadSceneMode.Additive );
        }
    }
}
