/*
 * Sets up one level cell on the load-screen map by comparing its number with
 * GameSettings.CurrentLevel. Later levels get the "next" background, earlier ones "closed", and
 * the current one its own background, a visible arrow and darker text.
 */
using UnityEngine;
using TMPro;

public class LoadScreenMapLevel : MonoBehaviour
{
    [SerializeField]
    private tk2dSprite _BG;
    [SerializeField]
    private Transform _arrow;
    [SerializeField]
    private TextMeshPro _levelNumberVisualizer;

    public void Init(int level)
    {
        _levelNumberVisualizer.text = level.ToString();

        if (level > GameSettings.CurrentLevel)
        {
            _BG.SetSprite("level bg next");

            _arrow.gameObject.SetActive(false);
            _levelNumberVisualizer.color = Color.white;

        }
        else if (level < GameSettings.CurrentLevel)
        {
            _BG.SetSprite("level bg closed");

            _arrow.gameObject.SetActive(false);
            _levelNumberVisualizer.color = Color.white;
        }
        else
        {
            _BG.SetSprite("level bg current");

            _arrow.gameObject.SetActive(true);
            // Only the current level uses this fixed dark colour; the other cells reset to white,
            // so a reused cell never keeps the highlight.
            _levelNumberVisualizer.color = new Color32(82, 60, 0, 255);
        }
    }
}
