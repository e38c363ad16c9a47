/*
 * Runs one-time global setup: single-touch input, a 60 fps frame target, and initialization of the
 * color, level, score and design data, guarded by the Initialized flag.
 */
using HyperCasualCore.Logging;
using SnakeVsColors.Runtime.Data;
using UnityEngine;

namespace SnakeVsColors.Runtime.Utilities.GameUtilities
{
    public static class InitializeCommonData
    {
        /// <summary>
        /// Set only after every step succeeds, so an initializer that throws leaves it false and
        /// the next call repeats the whole sequence.
        /// </summary>
        public static bool Initialized;

        public static void Perform()
        {
            if (Initialized)
                return;

            Log.Message( "Initializing Common Data" );
            Input.multiTouchEnabled = false;
            Application.targetFrameRate = 60;
            ColorMap.Initialize();
            LevelMap.Initialize();
            ScoreManager.Initialize();
            GameDesign.Initialize();

            Initialized = true;
        }
    }
}
