/*
 * Routes the base touch callbacks to overridable button hooks: a press calls ButtonPressed, and an
 * action plays "ui_click" when _touchSound is set and then calls ButtonAction.
 */
using System;
using UnityEngine;

/// <summary>
/// Описание класса кнопки.
/// </summary>
[RequireComponent(typeof(tk2dUIItem))]
[RequireComponent(typeof(BoxCollider))]
public abstract class AbstractButton : AbstractToucheObject
{
    [SerializeField]
    private bool _touchSound = true;

    #region Protected methods

    protected override void Presed()
    {
        ButtonPressed();
    }

    protected override void Action()
    {
        if (_touchSound)
            SoundManager.PlaySound("ui_click");

        ButtonAction();
    }

    protected override void Released()
    {
    }

    protected virtual void ButtonPressed()
    {
    }

    protected virtual void ButtonAction()
    {
    }

    /// <summary>
    /// Calls ButtonAction directly, so a simulated click never plays the click sound.
    /// </summary>
    public void SimulateClick()
    {
        ButtonAction();
    }

    #endregion

}
