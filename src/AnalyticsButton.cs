/*
 * Reports an analytics event whenever the linked tk2d UI item is clicked, sending the configured
 * category with the step list as nested parameters.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnalyticsButton : MonoBehaviour
{
    [SerializeField]
    private tk2dUIItem uiItem;
    [SerializeField]
    private string category;
    [SerializeField]
    private List<string> steps;

    /// <summary>
    /// The handler is attached only while the object is enabled, so disabled buttons report nothing
    /// and re-enabling never stacks a second handler.
    /// </summary>
    private void OnEnable()
    {
        if(uiItem)
        {
            uiItem.OnClick += SendYMAnalytics;
        }
    }
    private void OnDisable()
    {
        if(uiItem)
        {
            uiItem.OnClick -= SendYMAnalytics;
        }
    }

    private void SendYMAnalytics()
    {
        AnalyticsController.LogEventToAppMetrica(category, steps);
    }
}
