/*
 * A popup window with no behaviour beyond its base class.
 */
using Games;
using UnityEngine;
using Zenject;

public class PopupGameComplete : PopupScreenWindow
{
}
