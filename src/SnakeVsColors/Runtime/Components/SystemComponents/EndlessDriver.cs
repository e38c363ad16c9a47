/*
 * Boots an endless run. Awake publishes Instance, and Start turns off multi-touch, caps the frame
 * rate at 60, initializes the colour map and starts a coroutine. That coroutine waits one frame,
 * then initializes every ColorChange in the scene and the snake at fast speed. Pressing Escape
 * loads the main menu.
 */
using System.Collections;
using HyperCasualCore.Logging;
using HyperCasualCore.Runtime.Extensions.ComponentExtensions;
using SnakeVsColors.Runtime.Component.SnakeComponents;
using SnakeVsColors.Runtime.Components.CollisionComponents;
using SnakeVsColors.Runtime.Data;
using SnakeVsColors.Runtime.Enums;
using SnakeVsColors.Runtime.Extensions;
using SnakeVsColors.Runtime.Extensions.TypeElementExtensions;
using SnakeVsColors.Runtime.Utilities.GameUtilities;
using UnityEngine;

namespace SnakeVsColors.Runtime.Components.SystemComponents
{
    public class EndlessDriver : MonoBehaviour
    {
        public static EndlessDriver Instance { get; private set; }
        
        // Unity Methods
        // ----------------------

        public void Awake()
        {
            Log.Message("Endless Driver:Waking Up");
            Instance = this;
        }

        public void Start()
        {
            Log.Message("Endless Driver:Starting");
            
            // Disable Multi Touch
            Input.multiTouchEnabled = false;
            Application.targetFrameRate = 60;
            
            ColorMap.Initialize(); 
            
            StartCoroutine(InitializeRun());
        }
        
        private IEnumerator InitializeRun()
        {
            Log.Message("Endless Driver::Initializing Run");
            // The one-frame wait lets the other objects' Start methods run before the colour
            // changers and the snake are initialized.
            yield return null; // Wait for one frame
            
            FindObjectsOfType<ColorChange>().InitializeAll();
            // FindObjectOfType returns null without an active Snake, and this line then fails with
            // a null reference.
            FindObjectOfType<Snake>().Initialize(SpeedType.Fast);
        }
        
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                LoadMainMenu.Perform();
            }
        }
    }
}
