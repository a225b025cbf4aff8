/*
 * Names three deployment stages; Developing, as the first member, is the enum's default value.
 */
namespace QFramework
{
    public enum EnvironmentMode
    {
        Developing,
        Test,
        Production
    }
}
