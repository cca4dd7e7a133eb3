/*
 * IJointDb.AddTJoint and AddFoot call these to settle part names and joint names.
 */
namespace Zenledex.Alu
{
    public interface IAddJointCallbacks
    {
        string GetPartName(string initialName, string suggestion = null);

        bool UseExistingPartWithSameName(string name);

        string GetNewJointName(string currentName);
    }
}
