/*
 * Polls the device's network reachability while the component is enabled. Every Interval seconds
 * of real time, unaffected by Time.timeScale, it sends StartingCheck and then either
 * ConnectionBroken or ConnectionMade. The events are created in Awake, before OnEnable starts the
 * loop, so subscribers can attach once Awake has run. Disabling stops the loop, and re-enabling
 * starts a new one that waits a full Interval before its first check.
 */
using System.Collections;
using HyperCasualCore.Runtime.Data;
using UnityEngine;
using Event = HyperCasualCore.Runtime.Data.Event;

namespace HyperCasualCore.Runtime.Components.SystemComponents
{
    public class InternetConnectivityListener : MonoBehaviour
    {
        public float Interval = 2f;

        public Event StartingCheck { get; private set; }
        public Event ConnectionMade { get; private set; }
        public Event ConnectionBroken { get; private set; }

        private void Awake()
        {
            StartingCheck = new Event(this);
            ConnectionMade = new Event(this);
            ConnectionBroken = new Event(this);
        }

        private void OnEnable()
        {
            StartCoroutine(Check());
        }

        private void OnDisable()
        {
            StopAllCoroutines();
        }

        private IEnumerator Check()
        {
            while (true)
            {
                yield return new WaitForSecondsRealtime(Interval);

                StartingCheck.Send();

                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    ConnectionBroken.Send();
                }
                else
                {
                    ConnectionMade.Send();
                }
            }
        }
    }
}
