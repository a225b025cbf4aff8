/*
 * Three package kinds; Black is first, so it is the default value.
 */
namespace QFramework
{
    public enum PackageType
    {
        Black,
        White,
        Normal
    }
}
