/*
 * Init stores the conditions and shows label i only when condition i exists. After that, Update
 * rewrites the shown labels every frame, pairing labels and conditions by index.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Games;

namespace Tools
{
    /// <summary>
    /// Shows each level target on its own label as "description count/required", refreshed every
    /// frame; labels without a target are hidden.
    /// </summary>
    public class TargetsVisualizer : MonoBehaviour
    {
        [SerializeField] private List<TextMeshPro> _labels;

        private List<WinCondition> _conditions;

        public void Init(List<WinCondition> conditions)
        {
            _conditions = conditions;
            for (int i = 0; i < _labels.Count; i++)
            {
                _labels[i].gameObject.SetActive(i < _conditions.Count);
            }
            Refresh();
        }

        private void Update()
        {
            // Before Init the list is null, and Refresh would throw.
            if (_conditions != null)
            {
                Refresh();
            }
        }

        private void Refresh()
        {
            // Conditions beyond the last label go unshown.
            for (int i = 0; i < _labels.Count && i < _conditions.Count; i++)
            {
                WinCondition condition = _conditions[i];
                // The casts cut off any fraction, so a count of 2.7 of 5 reads 2/5.
                _labels[i].text = string.Format("{0} {1}/{2}", condition.Description,
                    (int)condition.SolutionCount, (int)condition.PassSolutionCount);
            }
        }
    }
}
