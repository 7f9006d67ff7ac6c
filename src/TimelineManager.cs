using UnityEngine;
using UnityEngine.Playables;

/// <summary>
/// Holds one director for each Cutscene, in the enum's order, and plays the one asked for.
/// </summary>
public class TimelineManager : MonoBehaviour
{
    public static TimelineManager Instance;

    public PlayableDirector[] Timelines;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Hides every director's object, and hides it again when its director stops, so the
    /// TimelineEvents on it raise OnTimelineEnd.
    /// </summary>
    public void Init()
    {
        foreach (PlayableDirector director in Timelines)
        {
            director.gameObject.SetActive(false);
            director.stopped += OnStopped;
        }
    }

    void OnStopped(PlayableDirector director)
    {
        director.gameObject.SetActive(false);
    }

    public void PlayFromTimelines(Cutscene cutscene)
    {
        PlayableDirector director = Timelines[(int)cutscene];
        director.gameObject.SetActive(true);
        director.Play();
    }
}
