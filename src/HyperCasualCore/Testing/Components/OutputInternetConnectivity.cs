/*
 * Shows the state of an InternetConnectivityListener in a Text. Start subscribes a handler to each
 * of the three listener events. Each handler overwrites the text with a fixed status string, so
 * the display reflects whichever event fired last.
 */
using HyperCasualCore.Runtime.Components.SystemComponents;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace HyperCasualCore.Testing.Components
{
    public class OutputInternetConnectivity : MonoBehaviour
    {
        public Text Display;
        public InternetConnectivityListener Listener;

        public void Start()
        {
            // The check-starting event shows an in-progress message until one of the other two
            // events replaces it.
            Listener.StartingCheck.Call(HandleCheckStarting);
            Listener.ConnectionMade.Call(HandleConnected);
            Listener.ConnectionBroken.Call(HandleDisconnected);
        }

        private void HandleDisconnected(object sender, EventArgs args)
        {
            Display.text = "Disconnected";
        }

        private void HandleConnected(object sender, EventArgs args)
        {
            Display.text = "Connected";
        }

        private void HandleCheckStarting(object sender, EventArgs args)
        {
            Display.text = "Testing Connectivity...";
        }
    }
}
