using System.Collections.Generic;
using Games;
using Tools;
using UnityEngine;
using Zenject;

/// <summary>
/// The level's first popup: it shows the targets the level asks for.
/// </summary>
public class PopupStart : PopupScreenWindow
{
    [SerializeField] private TargetsVisualizer _targets;

    [Inject]
    private void Init(List<WinCondition> winConditions)
    {
        _targets.Init(winConditions);
    }
}
