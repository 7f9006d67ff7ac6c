/*
 * Links a button to cutscene playback. Play forwards the selected Cutscene to TimelineManager.
 * PlayThisTimeline runs OverideThisTimeline on a given director and wires SkipButton to jump that
 * director to just before its end.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;

public class TimelineController : MonoBehaviour
{  public Cutscene Cutscene;

    [Header("<----- For Other PlayAbleDirector")]
    public TimelineAsset OverideThisTimeline;

    public Button SkipButton;
    private PlayableDirector playableDirector;


  public void Play()
    {
        TimelineManager.Instance.PlayFromTimelines(Cutscene);
    }

    public void PlayThisTimeline(PlayableDirector playable)
    {

        playable.Play(OverideThisTimeline);
        playableDirector = playable;
        if (SkipButton)
        {
            SkipButton.onClick.RemoveAllListeners();
            SkipButton.onClick.AddListener(SkipCutscene);
        }
        else
        { 
            Debug.LogError("NoSkipButtton");
        }
    }


    /// <summary>
    /// PlayThisTimeline must have run first to set playableDirector; skipping a 10 s timeline sets
    /// its time to 9.8.
    /// </summary>
    public void SkipCutscene()
    {
        playableDirector.time = playableDirector.duration - 0.2f;
    }


}
