/*
 * Raises OnTimelineStart each time this component becomes enabled and OnTimelineEnd each time it
 * becomes disabled, which includes destruction and scene unload.
 */
using UnityEngine;
using UnityEngine.Events;

public class TimelineEvents : MonoBehaviour
{
    public UnityEvent OnTimelineStart;
    public UnityEvent OnTimelineEnd;

    void OnEnable()
    {
        if (OnTimelineStart != null)
        {
            OnTimelineStart.Invoke();
        }
    }

    void OnDisable()
    {
        if (OnTimelineEnd != null)
        {
            OnTimelineEnd.Invoke();
        }
    }
}
