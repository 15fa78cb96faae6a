/*
 * Animates the voting popup from its rating panel to its feedback panel with DOTween. Start sets
 * the feedback texts to zero scale and places each frame at its hidden or shown anchor.
 * TransitToFeedback shrinks the rating texts and slides the rating frame to its hidden anchor,
 * waits half a second, and then grows the feedback texts while sliding the feedback frame to its
 * shown anchor. The send button is shown as one of two objects, enabled or disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PopupVotingAnimation : MonoBehaviour
{
    [Header("Common")]
    [SerializeField]
    private Transform _headerBG;

    [Header("Rate")]
    [Space(10)]
    [SerializeField]
    private List<Transform> _smiles;

    [SerializeField]
    private Transform _rateHeaderTXT;

    [SerializeField]
    private Transform _rateTitleTXT;

    [SerializeField]
    private Transform _rateFrame;

    [SerializeField]
    private Transform _rateHiddenPos;

    [SerializeField]
    private Transform _rateShowPos;

    [Header("Feedback")]
    [Space(10)]
    [SerializeField]
    private Transform _feedbackHeaderTXT;

    [SerializeField]
    private Transform _feedbackTitleTXT;

    [SerializeField]
    private Transform _feedbackFrame;

    [SerializeField]
    private Transform _feedbackHiddenPos;

    [SerializeField]
    private Transform _feedbackShowPos;

    [SerializeField]
    private Transform _sendButtonEnabled;

    [SerializeField]
    private Transform _sendButtonDisabled;

    

    void Start()
    {
        _feedbackHeaderTXT.localScale = Vector3.zero;
        _feedbackTitleTXT.localScale = Vector3.zero;
        // Frames are positioned by reparenting them to an anchor and zeroing their local position,
        // so the anchors' placement decides where each frame sits.
        _feedbackFrame.SetParent(_feedbackHiddenPos);  
        _feedbackFrame.localPosition = Vector3.zero;
        _rateFrame.SetParent(_rateShowPos);
        _rateFrame.localPosition = Vector3.zero;
    }

    public void TransitToFeedback()
    {
        Sequence seq = DOTween.Sequence();
        seq.AppendCallback(() =>
        {
            _rateHeaderTXT.DOScale(Vector3.zero, 0.5f).SetEase(Ease.OutCubic);
            _rateTitleTXT.DOScale(Vector3.zero, 0.5f).SetEase(Ease.OutCubic);
            // SetParent keeps the frame's world position by default, so tweening the local
            // position to zero slides the frame from where it was onto the hidden anchor.
            _rateFrame.SetParent(_rateHiddenPos);
            _rateFrame.DOLocalMove(Vector3.zero, 0.5f).SetEase(Ease.OutCubic);
        });
        // This half-second gap lets the rating tweens, which were started in the previous
        // callback, finish before the feedback panel appears.
        seq.AppendInterval(0.5f);
        seq.AppendCallback(() =>
        {
            // OutBack overshoots past a scale of 1. While it does, the header background copies
            // the text's scale, and it is reset to exactly one when the tween completes.
            _feedbackHeaderTXT.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnUpdate(() =>
            {
                if (_feedbackHeaderTXT.localScale.x >= 1f)
                {
                    _headerBG.localScale = _feedbackHeaderTXT.localScale;
                }
            })
            .OnComplete(()=>_headerBG.localScale = Vector3.one);
            _feedbackTitleTXT.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutCubic);
            _feedbackFrame.SetParent(_feedbackShowPos);
            _feedbackFrame.DOLocalMove(Vector3.zero, 0.5f).SetEase(Ease.OutCubic);
        });
        seq.Play();
    }

    /// <summary>
    /// Afterwards only the enabled send-button object is active. HideSendButton below does the
    /// reverse.
    /// </summary>
    public void ShowSendButton()
    {
        if (!_sendButtonEnabled.gameObject.activeSelf)
        {
            _sendButtonEnabled.gameObject.SetActive(true);
        }
        if (_sendButtonDisabled.gameObject.activeSelf)
        {
            _sendButtonDisabled.gameObject.SetActive(false);
        }
    }

    public void HideSendButton()
    {
        if (_sendButtonEnabled.gameObject.activeSelf)
        {
            _sendButtonEnabled.gameObject.SetActive(false);
        }
        if (!_sendButtonDisabled.gameObject.activeSelf)
        {
            _sendButtonDisabled.gameObject.SetActive(true);
        }
    }
}
