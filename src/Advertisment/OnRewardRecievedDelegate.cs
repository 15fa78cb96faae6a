/*
 * Signature of IAdBehavior.OnRewardRecieved: an amount and a tag.
 */
namespace Advertisment
{
    public delegate void OnRewardRecievedDelegate(int amount, string tag);
}
