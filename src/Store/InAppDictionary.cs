using System.Collections.Generic;
using System.Linq;
using Zenject;

namespace Store
{
    /// <summary>
    /// The product table: each InAppProduct with its store id, default price and purchase action.
    /// </summary>
    public class InAppDictionary : AbstractFactory<AbstractProductData, InAppProduct>
    {
        private const int BoltsPackCount = 1000;

        [Inject]
        private readonly Wallet _wallet = default;

        private readonly Dictionary<InAppProduct, AbstractProductData> _products = new Dictionary<InAppProduct, AbstractProductData>();

        public InAppDictionary()
        {
            Filling();
        }

        /// <summary>
        /// The actions read the injected wallet only when a purchase completes.
        /// </summary>
        protected override void Filling()
        {
            Add(new ConcumableProductData(InAppProduct.BoltsPack, "com.example.bolts", true, "0.99", "USD", () => _wallet.AddBolts(BoltsPackCount)));
            Add(new NonConcumableProductData(InAppProduct.NoAds, "com.example.noads", true, "1.99", "USD", DisableAds));
            // No currency here: InAppPurchaseSubscribeButton parses the formatted price as a number.
            Add(new SubscriptionProductData(InAppProduct.Subscription, "com.example.subscription", true, "4.99", string.Empty, DisableAds));
        }

        private void Add(AbstractProductData data)
        {
            _products.Add(data.InApp, data);
        }

        private void DisableAds()
        {
            AdvertismentController.Instance.AdsDisabled = true;
        }

        public override AbstractProductData GetObject(InAppProduct value)
        {
            AbstractProductData data;
            _products.TryGetValue(value, out data);
            return data;
        }

        public AbstractProductData GetDataByInAppId(string storeId)
        {
            return _products.Values.FirstOrDefault(a => a.InAppId == storeId);
        }

        public List<AbstractProductData> GetInAppsList()
        {
            return _products.Values.Where(a => a.IsActive).ToList();
        }
    }
}
