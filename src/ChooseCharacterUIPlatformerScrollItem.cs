/*
 * Scroll entry for one fixing item: shows the black-and-white icon while the item is closed, the
 * passed marker when it is fixed and the current marker when it is current.
 */
using UnityEngine;

using Games;

public class ChooseCharacterUIPlatformerScrollItem : MonoBehaviour
{
    [SerializeField] tk2dSprite _icon;

    [SerializeField] Transform _iconVIP;

    [SerializeField] Transform _currentObj;
    [SerializeField] Transform _passedObj;

    FixingItemConfig _config;

    public void Init(FixingItemConfig config)
    {
        _config = config;

        if (_config.Closed)
            _icon.SetSprite(_config.ItemIconNameBW);
        else
            _icon.SetSprite(_config.ItemIconName);

        _passedObj.gameObject.SetActive(_config.Fixed);
        _currentObj.gameObject.SetActive(_config.Current);

        // The JustFixed flag is cleared on the shared config once an entry has shown it.
        if (_config.JustFixed)
        {
            _config.JustFixed = false;
        }
    }
}
