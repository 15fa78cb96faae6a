/*
 * Plays a cutscene timeline and loads NextLevel when playback stops or the cutscene is skipped.
 * Other code sets the static fields before this scene starts, to choose the timeline, the target
 * level and whether skipping is allowed. If no timeline is set, the director plays its own asset.
 */
using UnityEngine;
using Zenject;
using UnityEngine.Playables;
using UnityEngine.Timeline;

public class RoomCutSceneController : MonoBehaviour
{
    [Inject]
    private LevelChanger _levelChanger = null;

    [SerializeField]
    private PlayableDirector _playableDirector = null;
    
    public static LevelId NextLevel = LevelId.ChooseCharacter;
    public static bool CanSkipCutScene = true;

    public static TimelineAsset CutSceneForPlaying;
    private bool _cutSceneComplete = false;

    private void Start()
    {
		if(CutSceneForPlaying != null)
		{
			_playableDirector.Play(CutSceneForPlaying);
		}
		else
		{
			_playableDirector.Play();
		}
    }

    public void SkipCutScene()
    {
        if (CanSkipCutScene && !_cutSceneComplete)
        {
            LoadNextLevel();
        }
    }

	private void LoadNextLevel()
	{
		// The flag is set before loading, so Update and SkipCutScene, which both check it, request
		// the load only once.
		_cutSceneComplete = true;
		_levelChanger.StartLoadLevel(NextLevel);
	}

	private void Update()
	{
		if(!_cutSceneComplete)
		{
			// Any state other than Playing, including Paused, counts as finished.
			if(_playableDirector.state != PlayState.Playing)
			{
				LoadNextLevel();
			}
		}
	}
}
