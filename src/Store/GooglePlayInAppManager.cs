/*
 * Unity IAP manager for Google Play. It adds Google Play configuration to the product builder from
 * the base class, and its restore step does nothing.
 */
using UnityEngine.Purchasing;

namespace Store
{
    public class GooglePlayInAppManager : UnityIAPManager
    {
        protected override ConfigurationBuilder GetConfigurationBuilder()
        {
            ConfigurationBuilder builder = base.GetConfigurationBuilder();

            builder.Configure<IGooglePlayConfiguration>().SetPublicKey(string.Empty);
            return builder;
        }

        protected override void StartRestorePurchases()
        {
        }
    }
}
