/*
 * A nestable frame that holds a local position, a rotation and negative and positive box extents,
 * can express itself in another frame, and can find a parent by predicate.
 */
using SeltaVel.Core.Maths;
using SeltaVel.Core.Types;

namespace SeltaVel.Core.Misc
{
    public interface IFrame
    {
        Vector3d LocalPosition { get; set; }
        Vector3d NegativeSize { get; set; }
        Vector3d PositiveSize { get; set; }
        Quaterniond LocalRotation { get; set; }
        IFrame ContainingFrame { get; }
        Quaterniond RotationInFrame(IFrame frame);
        Vector3d PositionInFrame(IFrame frame);
        IFrame FindParent(System.Func<IFrame, bool> fn);
        bool Enabled { get; set; }
        string Name { get; set; }
    }
}
