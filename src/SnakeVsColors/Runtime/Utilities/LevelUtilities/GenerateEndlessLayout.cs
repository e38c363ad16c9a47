/*
 * Sets up endless mode by adding a BatchManager to the driver's GameObject and initializing it at
 * once, so later GetComponent<BatchManager> lookups on the driver find it.
 */
using SnakeVsColors.Runtime.Components.LevelComponents;
using SnakeVsColors.Runtime.Components.SystemComponents;
using UnityEngine;

namespace SnakeVsColors.Runtime.Utilities.LevelUtilities
{
    public static class GenerateEndlessLayout
    {
        public static void Perform( LevelDriver driver )
        {
            var manager = driver.gameObject.AddComponent<BatchManager>();
            manager.Initialize();
        }
    }
}
