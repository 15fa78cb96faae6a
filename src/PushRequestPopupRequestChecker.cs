/// <summary>
/// Keeps whether the push request succeeded in a prefs bool stored under a Base64-encoded key. The
/// bool is created on first access and defaults to false, and its getter is private.
/// RequestAvailable returns false, so callers never take their push-request branch.
/// </summary>
public class PushRequestPopupRequestChecker
{
    private SerializedPrefsBool _pushRequestSucccess;
    public bool PushRequestSuccess
    {
        private get
        {
            if(_pushRequestSucccess == null)
            {
                _pushRequestSucccess = new SerializedPrefsBool("Common.PushRequestSuccess".EncryptToBase64(), false);
            }

            return _pushRequestSucccess.Value;
        }
        set
        {
            if (_pushRequestSucccess == null)
            {
                _pushRequestSucccess = new SerializedPrefsBool("Common.PushRequestSuccess".EncryptToBase64(), false);
            }

            _pushRequestSucccess.Value = value;
        }
    }

    public bool RequestAvailable
    {
        get
        {
            return false;
        }
    }
}
