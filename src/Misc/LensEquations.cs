/*
 * Converts between image-plane distance and field angle for four lens projection models, and plots
 * how the per-pixel field of view varies across a sensor. The two selector methods map a
 * LensEquationType to one of the eight static delegates and fall back to the gnomonic pair for
 * unlisted values. IfovForALens samples angles from the centre to the edge of the focal plane
 * array, turns neighbouring samples into IFOV values, then saves, plots and returns the line.
 */
using System;
using SeltaVel.Core.DataSaving;
using SeltaVel.Core.DataSources;
using SeltaVel.Core.DataSources.Scales;
using SeltaVel.Core.Gnuplot;
using SeltaVel.Core.Help;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Units;

namespace SeltaVel.Core.Misc
{


    public static class LensEquations
    {
        public static GnuLine IfovForALens(LensEquationType type, Length focalLength, Length pitch, int fpaResolution)
        {

            Func<Length, Length, Angle> anglesFromFpaDistances = GetDistanceToAngleEq(type);

            // Half the array width is fpaResolution·pitch/2, so doubling its angle gives the full
            // FOV; e.g. 640 pixels of 12 µm with a 20 mm gnomonic lens give 3.84 mm, atan(0.192) ≈
            // 10.87°, so about 21.7°.
            Angle fovAngle = anglesFromFpaDistances(fpaResolution * 0.5 * pitch, focalLength)*2;
           
            // fpaResolution/2 is integer division, so an odd pixel count drops its last half pixel
            // from both the span and the sample count.
            var xs = new LinScale(0, fpaResolution/2*pitch.Meters, fpaResolution/2);
            var anglesForFpaDistances = new ScaleSource(xs, x=>anglesFromFpaDistances(new Length(x,LengthUnit.Meters),focalLength).Rad);
            // Each output point pairs the angle of sample i+1 in degrees with the step from sample
            // i to i+1 in mrad, so there is one point fewer than there are samples.
            var ifovs = new VectorOrArraySource(fpaResolution/2-1, i => EoMaths.Rad2Deg(anglesForFpaDistances.Ys[i + 1]), i => 1000*(anglesForFpaDistances.Ys[i + 1] - anglesForFpaDistances.Ys[i]));


            // This centre IFOV uses the gnomonic relation whatever the lens type; e.g. 12 µm pitch
            // and 20 mm focal length give 2·atan(0.0003) ≈ 0.6 mrad.
            Angle ifovCentre = new Angle(Math.Atan(0.5 * pitch / focalLength)*2, AngleUnit.Rad);

            GnuLinePlot plot = new GnuLinePlot();
            plot.SetGrid();
            plot.XLabel = $"Position in the field of view [°]";
            plot.YLabel = $"IFOV of the pixel [mrad]";
            plot.Title = $"IFOV at centre of field is {ifovCentre.mRad} mrad";

            SavedData data = new DataSaver($"Angle data for {type}").Save(ifovs,"X", "Y");
            GnuLine gnuLine = new GnuLine($"{type} {fovAngle.Deg.R1()}° FOV {fpaResolution} pixels.", data);

            plot.Plot(gnuLine);
            return gnuLine;
        }

        public static Func<Length, Length, Angle> GetDistanceToAngleEq(LensEquationType type)
        {
            Func<Length, Length, Angle> angleFromFpa = GnomicalFpaDistanceGetAngle;

            switch (type)
            {
                case LensEquationType.Gnomonical:
                    angleFromFpa = GnomicalFpaDistanceGetAngle;
                    break;
                case LensEquationType.Stereographic:
                    angleFromFpa = StereographicFpaDistanceGetAngle;
                    break;
                case LensEquationType.Equidistant:
                    angleFromFpa = EquidistantFpaDistanceGetAngle;
                    break;
                case LensEquationType.EquisolidAngle:
                    angleFromFpa = EquisolidAngleFpaDistanceGetAngle;
                    break;
            }

            return angleFromFpa;
        }
        public static Func<Angle, Length, Length> GetAngleToDistanceEq(LensEquationType type)
        {
            Func<Angle, Length, Length> fpaDistanceFromAngle = GnomicalAngleGetFpaDistance;

            switch (type)
            {
                case LensEquationType.Gnomonical:
                    fpaDistanceFromAngle = GnomicalAngleGetFpaDistance;
                    break;
                case LensEquationType.Stereographic:
                    fpaDistanceFromAngle = StereographicAngleGetFpaDistance;
                    break;
                case LensEquationType.Equidistant:
                    fpaDistanceFromAngle = EquidistantAngleGetFpaDistance;
                    break;
                case LensEquationType.EquisolidAngle:
                    fpaDistanceFromAngle = EquisolidAngleAngleGetFpaDistance;
                    break;
            }

            return fpaDistanceFromAngle;
        }

        /// <summary>
        /// Each projection comes as a pair, angle to image distance and its inverse: r = f·tanθ
        /// here, 2f·tan(θ/2) stereographic, f·θ equidistant and 2f·sin(θ/2) equisolid.
        /// </summary>
        public static Func<Angle, Length, Length> GnomicalAngleGetFpaDistance = (a, f) => f* Math.Tan(a.Rad);
        public static Func<Length, Length, Angle> GnomicalFpaDistanceGetAngle = (r, f) => new Angle(Math.Atan(r/f), AngleUnit.Rad);
        public static Func<Angle, Length, Length> StereographicAngleGetFpaDistance = (a, f) => 2 * f * Math.Tan(a.Rad/2);
        public static Func<Length, Length, Angle> StereographicFpaDistanceGetAngle = (r, f) => new Angle(2*Math.Atan(r / (2*f)), AngleUnit.Rad);
        public static Func<Angle, Length, Length> EquidistantAngleGetFpaDistance = (a, f) => f * a;
        public static Func<Length, Length, Angle> EquidistantFpaDistanceGetAngle = (r, f) => new Angle(r.Meters/f.Meters, AngleUnit.Rad);
        public static Func<Angle, Length, Length> EquisolidAngleAngleGetFpaDistance = (a, f) => 2 * f * Math.Sin(a.Rad / 2);
        /// <summary>
        /// Math.Asin returns NaN when r exceeds 2f, so distances beyond that limit have no
        /// equisolid angle.
        /// </summary>
        public static Func<Length, Length, Angle> EquisolidAngleFpaDistanceGetAngle = (r, f) => new Angle(2*Math.Asin(r / (2 * f)), AngleUnit.Rad);

    }
}
