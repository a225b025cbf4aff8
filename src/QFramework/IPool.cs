/*
 * A pool contract: Allocate hands out a T, and Recycle takes one back and returns a bool.
 */
namespace QFramework
{
    public interface IPool<T>
    {
        T Allocate();

        bool Recycle(T obj);
    }
}
