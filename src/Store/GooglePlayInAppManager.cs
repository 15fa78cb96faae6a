using UnityEngine.Purchasing;

namespace Store
{
    public class GooglePlayInAppManager : UnityIAPManager
    {
        protected virtual ConfigurationBuilder GetConfigurationBuilder()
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
