/*
 * Implements the PSDK AppsFlyer service with empty methods, returning itself as the implementation
 * so purchase reports have no effect.
 */
using TabTale.Plugins.PSDK;
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    public class AppsFlyerStub : IPsdkAppsFlyer, IPsdkService
    {
        public void ReportPurchase( string price, string currency ) { }
        public IPsdkAppsFlyer GetImplementation() => this;
        public void psdkStartedEvent() { }
    }
}
