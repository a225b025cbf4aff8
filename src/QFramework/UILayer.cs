/*
 * Names three UI layers; Bg is first, so it is the enum's default.
 */
namespace QFramework
{
    public enum UILayer
    {
        Bg,
        Common,
        Top,
    }
}
