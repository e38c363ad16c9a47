/*
 * True when Unity reports the device reachable by carrier data or a local network.
 */
using UnityEngine;

namespace HyperCasualCore.Runtime.Utilities.PsdkSupport
{
    public class NetworkCheck : MonoBehaviour
    {
        public bool HasInternetConnection()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }
}
