// Stand-in for the rewarded-video ad service: a video is always on offer, and each one asked for
// with watch = true is reported watched, once, through watched = true, as the ad does after playing.
public class AdCallerScript
{
    public static bool availibleVideo = true;
    public static bool watched;

    public static bool watch
    {
        get { return false; }
        set { watched |= value; }
    }
}
