/*
 * Passes the assigned TextMeshPro text through ArabicFixer.Fix once, at Start, so text set later
 * is not processed.
 */
using ArabicSupport;
using TMPro;
using UnityEngine;

public class ArabicWordFixer : MonoBehaviour
{
    [SerializeField] private TextMeshPro _textField;

    private void Start()
    {
        _textField.text = ArabicFixer.Fix(_textField.text,false,false);
    }
}
