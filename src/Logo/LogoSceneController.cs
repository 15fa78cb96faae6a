/*
 * Runs the logo scene. It first starts the store connection. After 1.5 seconds the logo sprites
 * fade, and after another 1.5 seconds one of two things happens: on the first launch the intro
 * movie plays and the cutscene room loads; on later launches character selection loads directly.
 */
using System.Collections.Generic;
using Store;
using Zenject;

using System.Collections;
using UnityEngine;

namespace Logo
{
    public class LogoSceneController : MonoBehaviour
    {
        [Inject]
        private readonly IInAppManager _inAppManager;

        [Inject]
        private readonly LevelChanger levelChanger;

        [SerializeField]
        private List<tk2dSprite> _aeroplan = new List<tk2dSprite>();

        /// <summary>
        /// The flag is stored under a Base64-encoded key and defaults to true, so the movie plays
        /// until false has been saved.
        /// </summary>
        private SerializedPrefsBool _firstIntro = new SerializedPrefsBool("FirstIntro".EncryptToBase64(), true);
        

        private void Start()
        {
            _inAppManager.Connection();
            StartCoroutine(LoadingLogos());
        }

        private IEnumerator LoadingLogos()
        {
            yield return new WaitForSeconds(1.5f);
            // Each sprite fades to zero alpha over 0.2 seconds.
            _aeroplan.ForEach(a => a.SetAlpha(0f, 0.2f, null));
            yield return new WaitForSeconds(1.5f);

            if (_firstIntro.Value)
            {
                Handheld.PlayFullScreenMovie("Intro_High.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
                // The flag is cleared right after the movie starts, so the intro is not shown
                // again on later launches.
                _firstIntro.Value = false;
                yield return new WaitForSeconds(5f);
                levelChanger.StartLoadLevel(LevelId.Room_CutScenes, false, null);
                // The cutscene room loads ChooseCharacter when it ends.
                yield break;
            }
            levelChanger.StartLoadLevel(LevelId.ChooseCharacter, false, null);
        }


    }
}
