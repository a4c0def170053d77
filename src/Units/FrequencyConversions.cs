
/*
 * Converts spatial frequencies between cycles per angle and cycles per metre on a sensor, either
 * through a field of view paired with a chip dimension or through a focal length, and between
 * cycles per picture width and cycles per milliradian.
 */
namespace SeltaVel.Core.Units
{
    public static class FrequencyConversions
    {
        /// <summary>
        /// Spreads the cycles over the field of view: 100 cycles per picture width across 50 mrad
        /// gives 2 cycles per mrad, and MradToPictureWidth multiplies back.
        /// </summary>
        public static double PictureWidthToMrad(double cyPerPw, Angle fieldOfView)
        {
            return cyPerPw/fieldOfView.mRad;
        }

        public static Frequency SpatialToAngular(SpatialFrequency spatialFreq, Angle fieldOfView, Length chipDimension)
        {
            return spatialFreq*chipDimension/fieldOfView;
        }

        public static Frequency SpatialToAngular(SpatialFrequency spatialFreq, Length focalLength)
        {
            // For example 10000 cycles per metre with a 0.05 m focal length gives 500 cycles per
            // radian.
            return new Frequency(spatialFreq.CyPerMetre*focalLength.Meters, FrequencyUnit.CyPerRad);
        }

        public static SpatialFrequency AngularToSpatial(Frequency angularFrequency, Angle fieldOfView,
            Length chipDimension)
        {
            return angularFrequency*fieldOfView/chipDimension;
        }

        public static SpatialFrequency AngularToSpatial(Frequency angularFrequency, Length focalLength)
        {
            return new SpatialFrequency(angularFrequency.CyPerRad/focalLength.Meters, SpatialFrequencyUnit.CyPerMetre);
        }

        public static double MradToPictureWidth(double cyPerMrad, Angle fieldOfView)
        {
            return cyPerMrad*fieldOfView.mRad;
        }
    }
}
