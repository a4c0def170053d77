/*
 * Supplies a block's world position, optionally pushed forward along the construct's forward axis
 * or displaced by a scaled error vector. Validity depends on the chosen requirement: the block
 * alive, dead but not deleted, or its construct merely existing. CleanUp drops the block
 * reference, after which Valid reports false.
 */
using System;
using SeltaVel.Core.Returns.Interfaces;
using UnityEngine;

namespace SeltaVel.Core.Returns.Positions
{
    public class PositionReturnBlock : PositionReturnAbstract
    {
        private readonly PositionReturnBlockValidRequirement _requirement;
        private IBlockForReturns _b;
        /// <summary>
        /// Left at 0 by the other constructors, which turns off the forward-offset branch of
        /// Position.
        /// </summary>
        private float _forwardOffset;
        /// <summary>
        /// Stays at Vector3.zero unless the error constructor is used, and a zero seed disables the
        /// error branch.
        /// </summary>
        private Vector3 _errorSeed;
        private Func<float> _errorMagnitude;

        /// <summary>
        /// Only a positive offset has any effect; zero or a negative value gives the plain block
        /// position.
        /// </summary>
        public PositionReturnBlock(IBlockForReturns B, PositionReturnBlockValidRequirement requirement, float forwardOffset)
        {
            _b = B;
            _requirement = requirement;
            _forwardOffset = forwardOffset;
        }

        public PositionReturnBlock(IBlockForReturns B, PositionReturnBlockValidRequirement requirement, Vector3 errorSeed, Func<float> errorMagnitude)
        {
            _b = B;
            _requirement = requirement;
            _errorSeed = errorSeed;
            _errorMagnitude = errorMagnitude;
        }

        public PositionReturnBlock(IBlockForReturns B, PositionReturnBlockValidRequirement requirement)
        {
            _b = B;
            _requirement = requirement;
        }

        /// <summary>
        /// Defaults to the Any requirement, so validity follows whether the block's construct
        /// exists.
        /// </summary>
        public PositionReturnBlock(IBlockForReturns B)
        {
            _b = B;
            _requirement = PositionReturnBlockValidRequirement.Any;
        }

        public override Vector3 Position
        {
            get
            {
                // Only ConstructExists is checked, not the requirement, so a position is produced
                // even when Valid is false under Alive or Dead.
                if (_b.ConstructExists)
                {
                    // The forward offset takes priority over the error offset. For example, a
                    // block at (10,0,0) whose construct faces (0,0,1), with an offset of 2, yields
                    // (10,0,2).
                    if (_forwardOffset > 0)
                    {
                        return _b.GameWorldPosition + _b.MainConstructForward * _forwardOffset;
                    }
                    else if (_errorSeed != Vector3.zero && _errorMagnitude != null)
                    {
                        // The magnitude delegate is called on every read. For example, a seed of
                        // (1,0,0) with a magnitude of 3 adds (3,0,0).
                        return _b.GameWorldPosition + _errorSeed * _errorMagnitude();
                    }
                    else return _b.GameWorldPosition;
                }
                else
                {
                    return Vector3.zero;
                }
            }
        }

        public override bool Valid
        {
            get
            {
                // After CleanUp the block is null, so validity is false whatever the requirement.
                if (_b == null)
                {
                    return false;
                }
                else if (_requirement == PositionReturnBlockValidRequirement.Alive)
                {
                    return _b.IsAlive;
                }
                else if (_requirement == PositionReturnBlockValidRequirement.Dead)
                {
                    // Dead means no longer alive but still not deleted.
                    return !_b.IsAlive && _b.IsNotDeleted;
                }
                else if (_requirement == PositionReturnBlockValidRequirement.Any)
                {
                    return _b.ConstructExists;
                }
                else
                {
                    // A requirement value not handled above is never valid.
                    return false;
                }
            }
        }

        public override void CleanUp()
        {
            _b = null;
        }
    }
}
