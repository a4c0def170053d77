/*
 * Builds a tree of coordinate frames, each holding a position, rotation and sizes relative to its
 * containing frame. Rotations and positions in an ancestor frame are found by recursing up the
 * ContainingFrame chain and composing local values. A WorldFrame ends the recursion by returning
 * its own values, whatever frame is asked for. FindParent walks the same chain, looking for a
 * frame that matches a predicate.
 */
using SeltaVel.Core.Maths;
using SeltaVel.Core.Types;
using SeltaVel.Core.Units;
using UnityEngine;

namespace SeltaVel.Core.Misc
{
    public interface IFrame
    {
        Vector3d LocalPosition { get; set; }
        Vector3d NegativeSize { get; set; }
        Vector3d PositiveSize { get; set; }
        Quaterniond LocalRotation { get; set; }
        IFrame ContainingFrame { get; }

        string Name { get; set; }
        bool Enabled { get; set; }

        Quaterniond RotationInFrame(IFrame frame);
        Vector3d PositionInFrame(IFrame frame);
        IFrame FindParent(System.Func<IFrame,bool> fn);
    }

    public abstract class Frame : IFrame
    {
        public Vector3d LocalPosition { get; set; }
        public Vector3d NegativeSize { get; set; }
        public Vector3d PositiveSize { get; set; }
        public Quaterniond LocalRotation { get; set; }
        /// <summary>
        /// Null marks a root. The recursive methods below need the chain to reach either the
        /// requested frame or a WorldFrame, or they would dereference null.
        /// </summary>
        public IFrame ContainingFrame { get; protected set; }
        public string Name { get; set; }
        public bool Enabled { get {return _enabled;} set{ _enabled = value;}}

        private bool _enabled = true;

        public Frame(Angle localPitch, Angle localYaw, Angle localRoll, IFrame containingFrame)
        {
            // Angles go to Quaterniond.Euler in degrees, in the order pitch, yaw, roll.
            LocalRotation = Quaterniond.Euler(localPitch.Deg, localYaw.Deg, localRoll.Deg);
            ContainingFrame = containingFrame;
            Name = "";
        }

        public Frame(Quaterniond localRotation, IFrame containingFrame)
        {
            LocalRotation = localRotation;
            ContainingFrame = containingFrame;
            Name = "";
        }

        /// <summary>
        /// Composes parent-first: the container's rotation in the target frame times this frame's
        /// local rotation. A disabled frame contributes identity but still passes its container's
        /// rotation through, so its children see only the container's rotation.
        /// </summary>
        public virtual Quaterniond RotationInFrame(IFrame frame)
        {
            if (ContainingFrame != frame)
            {
                if (Enabled)
                {
                    return ContainingFrame.RotationInFrame(frame)*(LocalRotation);
                }
                else
                {
                    return ContainingFrame.RotationInFrame(frame);
                }
            }
            else
            {
                if (Enabled)
                {
                    return LocalRotation;
                }
                else
                {
                    return Quaterniond.identity;
                }
            }
        }
        public virtual Vector3d PositionInFrame(IFrame frame)
        {
            if (ContainingFrame != frame)
            {
                // This frame's origin is its container's origin plus LocalPosition turned by the
                // container's rotation. This frame's own rotation affects only its children, and
                // Enabled plays no part in positions.
                return ContainingFrame.PositionInFrame(frame) + ContainingFrame.RotationInFrame(frame)*LocalPosition;
            }
            else
            {
                return LocalPosition;
            }
        }

        public IFrame FindParent(System.Func<IFrame, bool> fn)
        {
            // Tests this frame before its ancestors, so a matching frame returns itself. Reaching
            // a null container returns null.
            if (fn(this))
            {
                return this;
            }
            else
            {
                return ContainingFrame != null? ContainingFrame.FindParent(fn):null;
            }
        }
    }

    public class WorldFrame : Frame
    {
        public WorldFrame() : base (Angle.Zero, Angle.Zero, Angle.Zero, null)
        {
        }

        /// <summary>
        /// Ignores the requested frame, so any query that climbs to a world frame ends here with
        /// its local rotation, even if the requested frame was never met.
        /// </summary>
        public override Quaterniond RotationInFrame(IFrame frame)
        {
            return (LocalRotation);
        }
        public override Vector3d PositionInFrame(IFrame frame)
        {
            return LocalPosition;
        }
    }

    /// <summary>
    /// Each subclass below only chooses which angles its constructor passes, leaving the rest zero.
    /// </summary>
    public class PYRFrame : Frame
    {
        public PYRFrame(Angle localPitch, Angle localYaw, Angle localRoll, IFrame containingFrame) : base(localPitch, localYaw, localRoll, containingFrame)
        {
        }
    }

    public class QuaternionFrame : Frame
    {
        public QuaternionFrame(Quaterniond rotation, IFrame containingFrame) : base(rotation, containingFrame)
        {
        }
    }

    public class EmptyFrame : Frame
    {
        public EmptyFrame(IFrame containingFrame) : base(Angle.Zero, Angle.Zero, Angle.Zero, containingFrame)
        {
        }
    }

    public class YFrame : Frame
    {
        public YFrame(Angle localYaw, IFrame containingFrame) : base(Angle.Zero, localYaw, Angle.Zero, containingFrame)
        {
        }
    }

    public class RFrame : Frame
    {
        public RFrame(Angle localRoll, IFrame containingFrame) : base(Angle.Zero, Angle.Zero, localRoll, containingFrame)
        {
        }
    }

    public class PFrame : Frame
    {
        public PFrame(Angle localPitch, IFrame containingFrame) : base(localPitch, Angle.Zero, Angle.Zero, containingFrame)
        {
        }
    }
}
