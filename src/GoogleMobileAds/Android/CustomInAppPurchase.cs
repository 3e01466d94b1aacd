/*
 * Wraps a Java purchase object, forwarding the product ID lookup and the resolution record as Java
 * method calls on it.
 */
using UnityEngine;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Android {
    internal class CustomInAppPurchase : ICustomInAppPurchase {
        private AndroidJavaObject purchase;

        public CustomInAppPurchase(AndroidJavaObject purchase) {
            this.purchase = purchase;
        }

        public string ProductId {
            get {
                return this.purchase.Call<string>("getProductId");
            }
        }
        
        public void RecordResolution(PurchaseResolutionType resolution) {
            // The resolution enum is sent as its integer value.
            this.purchase.Call("recordResolution", (int)resolution);
        }
    }
}
