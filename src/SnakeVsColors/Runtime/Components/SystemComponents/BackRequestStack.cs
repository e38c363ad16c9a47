/*
 * Treats Escape as a back action. Panels passed to Register are hidden one per press, the most
 * recently registered first. When none remain, Escape loads scene SceneTarget, or quits the
 * application if SceneTarget is negative. Instance is set in Awake, so callers reach the latest
 * stack through the static property.
 */
using System;
using System.Collections.Generic;
using HyperCasualCore.Logging;
using HyperCasualCore.Runtime.Extensions;
using HyperCasualCore.Runtime.Extensions.ListExtensions;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SnakeVsColors.Runtime.Components.SystemComponents
{
    public class BackRequestStack : MonoBehaviour
    {
        public static BackRequestStack Instance { get; private set; }
        
        public static bool Exists => Instance != null;

        public int SceneTarget;
        
        public List<GameObject> Visible;

        public BackRequestStack Register(GameObject panel)
        {
            Log.Message("Back Stack::Registering::{0}", panel.name);
            // A panel already in the list throws ArgumentException, so the same panel cannot be
            // registered twice until it is closed.
            ValidatePanel(panel);
            
            Visible.Add(panel);
            
            return this;
        }
        
        public void Awake()
        {
            Instance = this;
        }

        public void Update()
        {
            if (!Input.GetKeyDown(KeyCode.Escape)) return;

            if (Visible.Count > 0) ClosePanel();
            else HandleFallback();
        }

        private void ClosePanel()
        {
            // PopLast removes the most recent registration, and closing only deactivates the panel
            // without destroying it.
            var panel = Visible.PopLast();
            
            Log.Message("Back Stack::Closing::{0}", panel);

            panel.SetActive(false);
        }
        
        private void HandleFallback()
        {
            // If we have an specific scene to send until we fully decide to close app...
            if (SceneTarget >= 0)
            {
                // Scene index 0 counts as a valid target, so only negative values fall through to
                // quitting.
                SceneManager.LoadScene(SceneTarget);
                return;
            }
            
            Application.Quit();
        }

        private void ValidatePanel(GameObject panel)
        {
            if (!Visible.Contains(panel)) return;
            
            var message = $"{panel.name}::requested panel is already registered in stack";
            throw new ArgumentException(message);
        }
    }
}
