/*
 * Base for character controllers: while enabled it subscribes to game win and lose, pause and
 * popup events and routes them into empty virtual hooks for subclasses. Die, Win and Revive update
 * the shared control, death and win flags before calling their hook, so subclasses only react to
 * state changes. Tick, FixedTick and LateTick are empty per-frame hooks.
 */
using UnityEngine;
using Zenject;
using Games.Runner;

public class BaseCharacterController : MonoBehaviour, ICharacterController
{
    [Inject] protected DiContainer _container;
    [Inject] protected PopupManager _popupManager;
    [Inject] protected RunnerBaseGameController _gameController;
    [Inject] protected RunnerPauseController _pauseController;

    protected bool _controlEnabled;
    protected bool _isDied;
    protected bool _isWin;

    /// <summary>
    /// Counts successful revives only; nothing here resets it.
    /// </summary>
    protected int _reviveCount;

    public virtual void Initialize()
    {
    }

    public virtual void SetupHelloCamera()
    {
    }

    public virtual void HelloAndStartMove() { }

    public virtual void StartMove() { }

    protected virtual void OnDie()
    {
    }

    protected virtual void OnRevive()
    {
    }

    protected virtual void OnWin()
    {
    }

    protected virtual void OnPause()
    {
    }

    protected virtual void OnUnpause()
    {
    }

    public virtual void Tick()
    {
    }

    public virtual void FixedTick()
    {
    }

    public virtual void LateTick()
    {
    }

    public void Die()
    {
        // Repeated lose events are ignored until Revive clears the flag, so OnDie runs once per
        // death.
        if (_isDied) return;

        _controlEnabled = false;
        _isDied = true;

        OnDie();
    }

    public virtual void Win()
    {
        if (_isWin) return;

        _controlEnabled = false;
        _isWin = true;

        OnWin();
    }

    public virtual void Revive()
    {
        // Revive does nothing unless the character is dead, and it leaves the win flag as it is.
        if (!_isDied) return;

        _isDied = false;
        _controlEnabled = true;

        _reviveCount++;

        OnRevive();
    }

    public int ReviveCount => _reviveCount;

    protected virtual void OnPopupShow(PopupId popupID) { }
    protected virtual void OnPopupClose(PopupId popupID) { }

    /// <summary>
    /// The injected controllers must already be set when the component is enabled, or these
    /// subscriptions throw.
    /// </summary>
    protected virtual void OnEnable()
    {
        _gameController.OnWin += Win;
        _gameController.OnLose += Die;
        _pauseController.OnPause += OnPause;
        _pauseController.OnUnpause += OnUnpause;

        _popupManager.OnPopupShow += OnPopupShow;
        _popupManager.OnPopupClose += OnPopupClose;
    }

    protected virtual void OnDisable()
    {
        _gameController.OnWin -= Win;
        _gameController.OnLose -= Die;
        _pauseController.OnPause -= OnPause;
        _pauseController.OnUnpause -= OnUnpause;

        _popupManager.OnPopupShow -= OnPopupShow;
        _popupManager.OnPopupClose -= OnPopupClose;
    }
}
