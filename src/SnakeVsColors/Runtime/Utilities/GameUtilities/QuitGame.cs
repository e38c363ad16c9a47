/*
 * Asks the application to close through Application.Quit.
 */
using UnityEngine;

namespace SnakeVsColors.Runtime.Utilities.GameUtilities
{
    public static class QuitGame
    {
        public static void Perform()
        {
            Application.Quit();
        }
    }
}
