/// <summary>
/// Persists whether the player has voted, in a prefs bool created on first access, and decides when
/// to ask. A request is available only on level 3 or 5, only before a successful vote, and never on
/// the level already recorded in LastShowVotePopupLevel. For example, if the popup was shown on
/// level 3 without a vote, it asks once more on level 5.
/// </summary>
public class VotePopupRequestChecker
{
    private SerializedPrefsBool _voteRequestSucccess;

    public bool VoteRequestSuccess
    {
        private get
        {
            if (_voteRequestSucccess == null)
            {
                _voteRequestSucccess = new SerializedPrefsBool("Common.VoteRequestSuccess".EncryptToBase64(), false);
            }

            return _voteRequestSucccess.Value;
        }
        set
        {
            if (_voteRequestSucccess == null)
            {
                _voteRequestSucccess = new SerializedPrefsBool("Common.VoteRequestSuccess".EncryptToBase64(), false);
            }

            _voteRequestSucccess.Value = value;
        }
    }

    public bool RequestAvailable
    {
        get
        {
            if (!VoteRequestSuccess && GameSettings.CurrentLevel != GameSettings.LastShowVotePopupLevel)
            {
                return (GameSettings.CurrentLevel == 3 || GameSettings.CurrentLevel == 5);
            }
            return false;
        }
    }
}
