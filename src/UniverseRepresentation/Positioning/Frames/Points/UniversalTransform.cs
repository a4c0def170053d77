/*
 * Stores a double-precision position and a rotation in universal space, and derives values
 * relative to a planet: azimuth, elevation, height above sea level and a pose standing on a
 * spherical planet's surface. The nearest planet is looked up lazily from PlanetList and cached,
 * and methods that take an optional planet fall back to it. Equality compares only position and
 * rotation.
 */
using System.Diagnostics;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using UnityEngine;
using Newtonsoft.Json;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Types;

namespace SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points
{
    public struct UniversalTransform
    {
        /// <summary>
        /// Hides the backing fields in the debugger so that only the properties appear.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Vector3d _universalPosition;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Quaternion _universalRotation;
        /// <summary>
        /// Lets Newtonsoft serialise the value even though the setter is private.
        /// </summary>
        [JsonProperty]
        public Vector3d UniversalPosition
        {
            get => this._universalPosition;
            private set => this._universalPosition = value;
        }

        [JsonProperty]
        public Quaternion UniversalRotation
        {
            get => this._universalRotation;
            private set => this._universalRotation = value;
        }

        [JsonIgnore]
        private IPlanetConstants _closestPlanet;

        /// <summary>
        /// This is the Closest Planet to the UniversalTransform.UniversalPosition
        /// </summary>
        [JsonIgnore]
        public IPlanetConstants ClosestPlanet
        {
            // The planet is looked up on first read and cached; the setter can override it.
            get { return _closestPlanet ?? (_closestPlanet = PlanetList.ClosestPlanet(UniversalPosition)); }
            set { _closestPlanet = value; }
        }

        /// <summary>
        /// Chaining to this() zeroes every field, so the property setters can be used inside the
        /// struct constructor.
        /// </summary>
        public UniversalTransform(Vector3d position, Quaternion rotation) : this()
        {
            UniversalPosition = position;
            UniversalRotation = rotation;
            _closestPlanet = null;
        }

        public UniversalTransform(AzEl azEl, IPlanetConstants planet) : this()
        {
            if (planet.FlatWorld)
            {
                throw new System.ArithmeticException("Cannot calculate the az el for a FlatWorld planet");
            }

            UniversalPosition = PosOnSkin(azEl, planet);
            // A point 0.1 lower in elevation gives the facing direction along the surface, while
            // up is the outward radial direction.
            Vector3d pointAhead = PosOnSkin(new AzEl(azEl.Az, azEl.El - .1f), planet);
            Vector3d forward = (pointAhead - UniversalPosition).normalized;
            Vector3d up = Up(azEl);
            UniversalRotation = Quaternion.LookRotation(forward.ToSingle(), up.ToSingle());
            _closestPlanet = planet;
        }



        #region Generic_Display_that_should_be_Moved

        public bool Reached(UniversalTransform point, float thresholdDistance)
        {
            // The test is inclusive, so a distance exactly equal to the threshold counts as
            // reached.
            return DistanceFrom(point) <= thresholdDistance;
        }

        public float DistanceFrom(UniversalTransform point)
        {
            // The distance is computed in double and narrowed to float.
            return (float)(point.UniversalPosition - this.UniversalPosition).magnitude;
        }

        #endregion
        #region Frames

        #region az and el with be flat only and related to closestplanet
        //I've kept it simple and only deal with the closest Planet. If a consumer needs
        //to know the az el of a vector compared to another body then they can manipulate the overrides

        public AzEl CalculateAzEl(IPlanetConstants planet = null)
        {
            
            if (planet == null)
            {
                planet = ClosestPlanet;
            }

            Vector3d dir = UniversalPosition - planet.PlanetCentre;

            // Guards LookRotation against a zero direction; a position at the planet centre yields
            // az, el and height all zero.
            if (dir.LengthSquared() > 0)
            {
                Quaternion a = Quaternion.LookRotation(dir.ToSingle());
                Vector3 b = a.eulerAngles;

                double height = dir.magnitude - planet.PlanetRadius;

                // Azimuth comes from the yaw angle and elevation from the pitch angle of the look
                // rotation, each passed through FixRot180To180. Height is the distance from the
                // centre minus the radius.
                return new AzEl(Angles.FixRot180To180(b.y), Angles.FixRot180To180(b.x), (float)height);
            }
            return new AzEl(0, 0, 0);

        }


        public float CalculateFrameYPositionOfWaterLevel(IPlanetConstants planet = null)
        {
            // Returns the negated height, so a point 20 units above sea level gives -20, with the
            // water lying that far below.
            return -CalculateHeightAboveSeaLevel(planet);
            
        }

        public float CalculateHeightAboveSeaLevel(IPlanetConstants planet = null)
        {
            if (planet == null)
            {
                planet = ClosestPlanet;
            }

            if (planet.FlatWorld)
            {
                // Flat planets measure height along y only and ignore x and z.
                return (float)(UniversalPosition.y - planet.PlanetCentre.y);
            }
            else
            {
                Vector3d dir = UniversalPosition - planet.PlanetCentre;
                // For example, a centre at the origin, a radius of 100 and a position of (0, 120,
                // 0) give 20.
                double height = dir.magnitude - planet.PlanetRadius;
                return (float)height;
            }
        }

        #endregion
        #region Utilities

        private Vector3d Up(AzEl azEl)
        {

            // Rotates the +z axis by elevation and azimuth, so Az = El = 0 gives (0, 0, 1).
            return Quaterniond.Euler(azEl.El, azEl.Az, 0f) * new Vector3d(0, 0, 1);
        }


        private Vector3d PosOnSkin(AzEl azEl, IPlanetConstants planet)
        {
            if (planet.FlatWorld)
            {
                throw new System.ArithmeticException("cannot calculate the position on the skin of a flat world planet using az and el");
            }

            // Scaling the unit direction by the radius puts the point on the sphere, for example
            // centre + (0, 0, radius) for zero az and el.
            return planet.PlanetCentre + Up(azEl) * planet.PlanetRadius;
        }

        #endregion
        #endregion

        #region Overrides

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is UniversalTransform))
            {
                return false;
            }
            UniversalTransform pos = (UniversalTransform)obj;
            // Checks the same two fields as the == operator.
            return pos.UniversalRotation == UniversalRotation && pos.UniversalPosition == UniversalPosition;
        }

        public static bool operator ==(UniversalTransform a, UniversalTransform b)
        {
            return a.UniversalPosition == b.UniversalPosition && a.UniversalRotation == b.UniversalRotation;
        }

        public static bool operator !=(UniversalTransform a, UniversalTransform b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            return UniversalPosition.GetHashCode() + UniversalRotation.GetHashCode();
        }

        #endregion
    }
}
