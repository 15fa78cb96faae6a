/*
 * Ad kinds passed to AdvertismentController; showing any kind except Banner_top mutes the game.
 */
namespace Advertisment
{
    public enum AdType
    {
        Banner_top,
        MoreGames,
        Interstitial,
        Rewarded,
        Nonskipable
    }
}
