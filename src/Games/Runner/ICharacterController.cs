namespace Games.Runner
{
    /// <summary>
    /// The playing character as the game controller sees it: how often it was revived, and revive.
    /// </summary>
    public interface ICharacterController
    {
        int ReviveCount { get; }

        void Revive();
    }
}
