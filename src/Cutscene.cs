/// <summary>
/// The cutscenes TimelineManager holds a director for, in the order of its Timelines.
/// </summary>
public enum Cutscene
{
    TimeLine1,
    Level1Ending,
    Level2Start,
    Level2Cheff,
    Level3SecurityCameras,
    Level4Starting,
    Level4TeacherCaught,
    Level5Starting,
    Level5StudentCaught,
    Level6Start,
    level6Ending,
    Level7Starting,
    Level7Caught,
    Level8Starting,
    Level9Starting
}
