/*
 * A type with a single parameterless Update operation.
 */
namespace Zenledex.Part
{
    public interface IUpdateable
    {
        void Update();
    }
}
