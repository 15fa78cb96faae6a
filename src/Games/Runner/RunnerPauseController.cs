/*
 * Broadcasts pause and unpause to subscribers and keeps the current pause flag. Calling Pause or
 * Unpause again raises its event again.
 */
using System;
using UnityEngine;
using Zenject;

namespace Games.Runner
{
    public class RunnerPauseController : MonoBehaviour
    {
        [Inject] PopupManager _popupManager;
        bool isPaused = false;

        public Action OnPause;
        public Action OnUnpause;

        public bool PauseSatus { get { return isPaused; } }

        public void Pause()
        {
            if (OnPause != null)
            {
                OnPause();
            }
            // The flag is set after the handlers run, so PauseSatus still reads false inside
            // OnPause handlers; Unpause uses the same order.
            isPaused = true;
        }

        public void Unpause()
        {
            if (OnUnpause != null)
            {
                OnUnpause();
            }
            isPaused = false;
        }
    }
}
