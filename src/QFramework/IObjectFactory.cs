/*
 * A generic factory contract: an implementer builds and returns a T from Create.
 */
namespace QFramework
{
    public interface IObjectFactory<T>
    {
        T Create();
    }
}
