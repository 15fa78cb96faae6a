/*
 * The three store products; the product table keys its entries by them.
 */
namespace Store
{
    public enum InAppProduct
    {
        BoltsPack,
        NoAds,
        Subscription
    }
}
