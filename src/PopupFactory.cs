/*
 * Loads the popup list from the "PopupsConfig" resource in its constructor and looks entries up by
 * id. It instantiates popup prefabs through the Zenject container, parented under the
 * PopupManager's transform, so created screens receive their injections and any extra args.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

public class PopupFactory
{
    [Inject] protected readonly DiContainer _diContainer;
    [Inject] protected readonly PopupManager _popupManager;
    
    protected List<PopupData> _data = new List<PopupData>();
    
    public PopupFactory()
    {
        _data = FileManager.LoadConfigFromResources<List<PopupData>>("PopupsConfig");
    }

    public PopupData GetPopupData(PopupId popupId)
    {
        // With duplicate ids the first entry wins; an unknown id logs a warning and returns null.
        PopupData popupData = _data.FirstOrDefault(a => a.PopupId == popupId);
        if (popupData == null)
        {
            Debug.LogWarningFormat("Popup with id: {0} not found in dictionary", popupId.ToString());
        }
        
        return popupData;
    }

    public virtual AbstractPopupScreen Create(PopupData popupData, params object[] args)
    {
        // popupData must not be null here, so a null result from GetPopupData has to be checked by
        // the caller.
        AbstractPopupScreen screen = _diContainer.InstantiatePrefabResourceForComponent<AbstractPopupScreen>(popupData.ResourcesPath,_popupManager.transform,args);
        if (screen == null)
        {
            Debug.LogWarningFormat("Popup with id: {0} AbstractPopupScreen component not found", popupData.PopupId.ToString(), popupData.ResourcesPath);
        }

        return screen;
    }
}
