/*
 * Button that asks the injected LevelChanger to load the inspector-set level behind the load
 * screen; LoadLevel is virtual so subclasses can change the target.
 */
using UnityEngine;
using Zenject;

public class LevelChangerButton : AbstractButton
{
    [Inject] private readonly LevelChanger levelCanger;
    [SerializeField] private LevelId _levelId;

    protected override void ButtonAction()
    {
        LoadLevel();
    }

    protected virtual void LoadLevel()
    {
        levelCanger.StartLoadLevel(_levelId, true);
    }
}
