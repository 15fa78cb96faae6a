/*
 * Turns the Escape/back key into the screen's back action. The key is ignored while a load screen
 * is shown. Otherwise it closes an open popup first, then clicks the injected back button, and if
 * there is none, the close-app button. Loading state comes from LevelChanger load-screen events.
 */
using UnityEngine;
using Zenject;

public class BackButtonController : MonoBehaviour
{
	[Inject]
	private LevelChanger _levelChanger;
	[Inject]
	private PopupManager _popupManager;
	[InjectOptional(Id = "BackButton")]
	private tk2dUIItem _backButton;
	[InjectOptional(Id = "CloseAppButton")]
	private tk2dUIItem _closeAppButton;

	private bool _isSceneLoading = false;

	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			OnBackButtonPressed();
		}
	}

	private void OnEnable()
	{
		// The handlers are added here and removed in OnDisable, so a disabled controller does not
		// react to load-screen events.
		_levelChanger.OnLoadScreenShow += OnStartLoadScene;
		_levelChanger.OnLoadScreenHide += OnEndLoadScene;
	}

	private void OnDisable()
	{
		_levelChanger.OnLoadScreenShow -= OnStartLoadScene;
		_levelChanger.OnLoadScreenHide -= OnEndLoadScene;
	}

	private void OnStartLoadScene()
	{
		_isSceneLoading = true;
	}

	private void OnEndLoadScene()
	{
		_isSceneLoading = false;
	}

	private void OnBackButtonPressed()
	{
		if (_isSceneLoading)
		{
			return;
		}

		// Popups come first, so pressing back dismisses a popup without leaving the scene.
		if (_popupManager.IsAnyPopupsOpened)
		{
			_popupManager.ClosePopup();
			return;
		}

		if (_backButton != null)
		{
			_backButton.SimulateClick();
			return;
		}

		if (_closeAppButton != null)
		{
			_closeAppButton.SimulateClick();
		}
	}
}
