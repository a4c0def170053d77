using System;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Units;
using UnityEngine;
using Xunit;
using Time = SeltaVel.Core.Units.Time;

namespace SeltaVel.Core.Tests.Units
{
    public class UnitsTests
    {
        [Fact]
        public void MechanicsConvertAndCombineIntoTheRightQuantities()
        {
            // 1 inch is 0.0254 m, 1 ft 0.3048 m, 1.5 km 1500 m; sums go through millimetres.
            Assert.Equal(0.0254, new Length(1, LengthUnit.Inch).Meters, 6);
            Assert.Equal(0.3048, new Length(1, LengthUnit.Feet).Meters, 6);
            Assert.Equal(1500.25, (new Length(1.5, LengthUnit.Km) + new Length(25, LengthUnit.Cm)).Meters, 9);
            Assert.Equal(4, Length.OtherSmallSideOfRightAngleTriangleGivenHypotenuseAndOneSmallSide(new Length(5), new Length(3)).Meters, 9);

            // 10 m/s for 3 s is 30 m; 30 m over 3 s is 10 m/s; 1 knot is 1852 m per hour.
            Assert.Equal(30, (new Speed(10) * new Time(3, TimeUnit.Seconds)).Meters, 9);
            Assert.Equal(10, (new Length(30) / new Time(3000, TimeUnit.MiliSeconds)).MetresPerSecond, 9);
            Assert.Equal(2, (6 / new Time(3, TimeUnit.Seconds)).PerSecond, 9);
            Assert.Equal(1852.0 / 3600, new Speed(1, SpeedUnit.Knots).MetresPerSecond, 5);
            Assert.Equal(2, new Time(7200, TimeUnit.Seconds).Hours, 9);

            // Directed speeds add as vectors: 3 m/s along x and 4 m/s along y give 5 m/s.
            Speed sum = new Speed(3, SpeedUnit.MetresPerSecond, Vector3.right) + new Speed(4, SpeedUnit.MetresPerSecond, Vector3.up);
            Assert.Equal(5, sum.MetresPerSecond, 5);
            Assert.Equal(0.8f, sum.Direction.y, 5);

            // F = m a: 2 kg at 3 m/s² is 6 N; 6 N on a 0.5 m arm is 3 N m; over 1.5 kg m² that is 2 rad/s².
            var mass = new Mass(2000, MassUnit.g);
            Force force = mass * new Acceleration(3, AccelerationUnit.MetersPerSecondSquared);
            Assert.Equal(6, force.N, 9);
            Torque torque = force * new Length(50, LengthUnit.Cm);
            Assert.Equal(3, torque.NewtonMetres, 9);
            Assert.Equal(2, (torque / new MomentOfInertia(1.5, MomentOfInertiaUnit.KgMSquared)).RadPerSecondPerSecond, 9);

            // Kinetic energy ½ m v² of 2 kg at 3 m/s is 9 J; 2 W for 3 s is 6 J; 2 kcal is 8368 J.
            Assert.Equal(9, Energy.Kinetic(new Speed(3), mass).Joules, 9);
            Assert.Equal(6, (new Power(2000, PowerUnit.Miliwatts) * new Time(3, TimeUnit.Seconds)).Joules, 9);
            Assert.Equal(8368, new Energy(2, EnergyUnit.kcal).Joules, 9);

            // Momentum 2 kg × 3 m/s = 6 kg m/s, which over 4 kg is 1.5 m/s.
            Assert.Equal(1.5, ((new Speed(3) * mass) / new Mass(4)).MetresPerSecond, 9);

            // One atmosphere is 760 torr and 1013.25 mbar; 2 Pa on 3 m² pushes 6 N.
            var atm = new Pressure(1, PressureUnit.atm);
            Assert.Equal(760, atm.Torr, 9);
            Assert.Equal(1013.25, atm.mbar, 9);
            Assert.Equal(6, (new Pressure(2, PressureUnit.Pascal) * new Area(3)).N, 9);

            // Water at 1000 kg/m³ in 2 litres weighs 2 kg; a 2 m diameter circle is π m².
            Assert.Equal(2, (new Volume(2, VolumeUnit.Litre) * new Density(1000, DensityUnit.KgPerMeterCubed)).Kg, 9);
            Assert.Equal(Math.PI, Area.CircleDiameter(new Length(2)).MetersSquared, 9);

            // ½ m r² for 2 kg at 0.5 m is 0.25 kg m²; I ω for 3 kg m² at 2 rad/s is 6 N m s.
            Assert.Equal(0.25, Core.Help.Moments.MomentOfInertia_CylinderOnAxis(mass, new Length(0.5)).KgMSquared, 9);
            Assert.Equal(6, (new MomentOfInertia(3, MomentOfInertiaUnit.KgMSquared) * new AngularRate(2, AngularRateUnit.RadPerSecond)).Nms, 9);
        }

        [Fact]
        public void ARateSetPerYearReadsBackPerYear()
        {
            // The constructor and the getter both count a year as 365 days, as Time does.
            Assert.Equal(1, new Rate(1, RateUnit.PerYear).PerYear, 9);
        }

        [Fact]
        public void AnglesConvertAndWrap()
        {
            var right = new Angle(90, AngleUnit.Deg);
            Assert.Equal(Math.PI / 2, right.Rad, 12);
            Assert.Equal(1600, right.Mils, 9);
            Assert.Equal(5400, right.ArcMin, 9);
            Assert.Equal(90, new Angle(0.25, AngleUnit.Revolutions).Deg, 9);
            Assert.Equal(10, new Angle(370, AngleUnit.Deg).Minus180To180.Deg, 9);
            Assert.Equal(-170, new Angle(190 + 720, AngleUnit.Deg).Minus180To180.Deg, 9);

            // A 2 m object seen from 1 m fills 90°; 2 m of radius through 0.5 rad is an arc of 1 m.
            Assert.Equal(90, Angle.SubtendedAngle(new Length(2), new Length(1)).Deg, 9);
            Assert.Equal(1, (new Length(2) * new Angle(0.5, AngleUnit.Rad)).Meters, 9);

            // 60 rpm is 360°/s, so 2 s turns 720°; 90° at 45°/s takes 2 s.
            var rpm60 = new AngularRate(60, AngularRateUnit.Rpm);
            Assert.Equal(360, rpm60.DegPerSecond, 9);
            Assert.Equal(720, (rpm60 * new Time(2, TimeUnit.Seconds)).Deg, 9);
            Assert.Equal(2, (right / new AngularRate(45, AngularRateUnit.DegPerSecond)).Seconds, 9);

            // 1° × 1° is (π/180)² sr; a square degree is the same solid angle.
            SolidAngle sq = new Angle(1, AngleUnit.Deg) * new Angle(1, AngleUnit.Deg);
            Assert.Equal(Math.Pow(Math.PI / 180, 2), sq.RadSquared, 12);
            Assert.Equal(1, sq.DegSquared, 9);
        }

        [Fact]
        public void RadiometryGoesFromPowerToIrradianceAndIntensity()
        {
            // 2 W on 0.5 m² is 4 W/m²; 4 W/m² on 0.25 m² gives back 1 W.
            Irradiance irradiance = new Power(2, PowerUnit.Watts) / new Area(0.5);
            Assert.Equal(4, irradiance.WattsPerMSquare, 9);
            Assert.Equal(1, (irradiance * new Area(0.25)).Watts, 9);
            Assert.Equal(5, new Irradiance(5000, IrradianceUnit.MiliwattsPerMSquare).WattsPerMSquare, 9);
            Assert.Equal(5, Irradiance.Rms(new Irradiance(3, IrradianceUnit.WattsPerMSquare), new Irradiance(4, IrradianceUnit.WattsPerMSquare)).WattsPerMSquare, 9);
            Assert.Equal(200, new Irradiance(2, IrradianceUnit.WattsPerMSquare).ToIlluminance(100).Lux, 9);

            // A lambertian surface at π W/m² has a radiance of 1 W/m²/sr; over 2 m² that is 2 W/sr.
            Radiance radiance = new Irradiance(Math.PI, IrradianceUnit.WattsPerMSquare).ToRadiance();
            Assert.Equal(1, radiance.WattsPerMSquarePerSteradian, 9);
            RadiantIntensity intensity = radiance * new Area(2);
            Assert.Equal(2, intensity.WattsPerSteradian, 9);

            // 2 W/sr into 0.5 sr is 1 W; seen from 10 m (100 m²) it gives 0.02 W/m².
            Assert.Equal(1, (intensity * new SolidAngle(0.5, SolidAngleUnit.RadSquared)).Watts, 9);
            Assert.Equal(0.02, (intensity / new Area(100)).WattsPerMSquare, 12);

            // One per square degree is (180/π)² = 3282.8 per steradian.
            Assert.Equal(Math.Pow(180 / Math.PI, 2), new PerSolidAngle(1, PerSolidAngleUnit.PerSquareDeg).PerSquareRad, 6);
        }

        [Fact]
        public void VapourTransportThroughAWallOverAYear()
        {
            // 2 cm³/(s torr) per cm through 50 cm conducts 100 cm³/(s torr) of water vapour.
            Conductance conductance = new ConductancePerLength(2, ConductancePerLengthUnit.WaterVaporDensityCubicCentimeter_Per_CentimeterSecTorr) * new Length(0.5);
            Assert.Equal(100, conductance.WaterVaporDensityCubicCentimeter_Per_SecTorr, 9);

            // A cm³ of vapour at 0 °C and 1 atm is 18.015/22414 g; over a year (31536000 s) this is about 25350 g/(year torr).
            Assert.InRange(new Conductance(1, ConductanceUnit.WaterVaporDensityCubicCentimeter_Per_SecTorr).Grams_Per_YearTorr, 25347 * 0.999, 25347 * 1.001);
            MassPerPressure perYear = conductance * new Time(1, TimeUnit.Years);
            Assert.Equal(2533000, perYear.gPerTorr, 0);

            // 5 g at 0.1 per torr is 0.5 g/torr; 10 torr at 0.1 per torr is 1.
            var perPressure = new PerPressure(0.1f, PerPressureUnit.PerTorr);
            Assert.Equal(0.5, (new Mass(5, MassUnit.g) * perPressure).gPerTorr, 6);
            Assert.Equal(1, new Pressure(10, PressureUnit.Torr) * perPressure, 6);

            // 0.01 g/cm² soaked into 100 cm² is 1 g.
            Assert.Equal(1, (new SurfaceAbsorption(0.01, SurfaceAbsorptionUnit.gPerCmSquared) * new Area(100, AreaUnit.CmSquared)).g, 9);

            // Water's saturation vapour pressure at 20 °C is 23.39 mbar (17.54 torr), at 0 °C 6.11 mbar, at 100 °C 1013 mbar.
            var twenty = new Temperature(20, TemperatureUnit.Celsuis);
            Assert.Equal(17.54, twenty.WaterSaturationVapourPressure().Torr, 1);
            Assert.InRange(WaterSaturationVaporPressure.FromMoistureControlInSealedPackage(new Temperature(293.15)).mbar, 23.39 * 0.995, 23.39 * 1.005);
            Assert.InRange(WaterSaturationVaporPressure.FromMoistureControlInSealedPackage(new Temperature(273.15)).mbar, 6.11 * 0.995, 6.11 * 1.005);
            Assert.InRange(WaterSaturationVaporPressure.FromMoistureControlInSealedPackage(new Temperature(373.15)).mbar, 1013.25 * 0.998, 1013.25 * 1.002);
            Assert.InRange(WaterSaturationVaporPressure.ExponentialLowAccuracyEquation(new Temperature(293.15)).mmHg, 17.54 * 0.96, 17.54 * 1.04);
        }

        [Fact]
        public void MotorConstantsMoneyAndTheirText()
        {
            // A torque constant of 0.05 N m/A at 4 A gives 0.2 N m.
            var kt = new MotorTorqueConstant(0.05, MotorTorqueConstantUnits.NmPerAmp);
            Assert.Equal(0.2, (kt * new Current(4, CurrentUnit.Amp)).NewtonMetres, 12);
            Assert.Equal("0.05 Nm/A", kt.ToString());
            Assert.Equal("4.00 A", new Current(4, CurrentUnit.Amp).ToString());
            // A motor constant is torque per square root of power: 2 N m at 4 W is 1 N m/√W.
            Assert.Equal("1 Nm/Sqrt(W)", MotorMaths.MotorCalcs.MotorConstant(new Torque(2, TorqueUnit.NewtonMetres), new Power(4, PowerUnit.Watts)).ToString());

            // £6 an hour for 30 minutes is £3; 2.5 million pounds plus £500000 is 3 million.
            Price wage = new PricePerTime(6, PricePerTimeUnit.PoundsPerHour) * new Time(30 * 60, TimeUnit.Seconds);
            Assert.Equal(3, wage.Pounds, 9);
            Assert.Equal(3, (new Price(2.5, PriceUnit.MillionPounds) + new Price(500000)).MillionPounds, 9);
            Assert.Equal(-1, (new Price(2) - new Price(1) * 3).Pounds, 9);

            Assert.Equal("1.50Km", new Length(1500).ToString());
            Assert.Equal("50.00mm", new Length(0.05).ToString());
            Assert.Equal("2.00 hours", new Time(7200, TimeUnit.Seconds).ToString());
            Assert.Equal("50.00 ms", new Time(0.05, TimeUnit.Seconds).ToString());
            Assert.Equal("90.00°", new Angle(Math.PI / 2, AngleUnit.Rad).ToString());
            Assert.Equal("12.346Nm", new Torque(12.34567, TorqueUnit.NewtonMetres).ToString());
            Assert.Equal("360.00°/s", new AngularRate(1, AngularRateUnit.Rps).ToString());
        }

        [Fact]
        public void PixelCoordinatesConvertBetweenCorners()
        {
            // In a 100 × 50 image, column 10 row 5 from the top left is row 44 from the bottom;
            // from the top right it is column 89. One-based (1, 1) at the top left is (0, 49).
            var p = new PixelCoord(10, 5, 100, 50, PixelCoordSpace.FromTopLeft, Index.ZeroIndex);
            Assert.Equal(10, p.HorizontalFromLeftZeroIndex);
            Assert.Equal(44, p.VerticalFromBottomZeroIndex);
            Assert.Equal(5, p.VerticalFromTopZeroIndex);
            var q = new PixelCoord(10, 5, 100, 50, PixelCoordSpace.FromTopRight, Index.ZeroIndex);
            Assert.Equal(89, q.HorizontalFromLeftZeroIndex);
            Assert.Equal(44, q.VerticalFromBottomZeroIndex);
            var corner = new PixelCoord(1, 1, 100, 50, PixelCoordSpace.FromTopLeft, Index.OneIndex);
            Assert.Equal(0, corner.HorizontalFromLeftZeroIndex);
            Assert.Equal(49, corner.VerticalFromBottomZeroIndex);

            // q - p is 79 across and 0 up; 3 across and 4 up are 5 apart.
            Assert.Equal(79, (q - p).HorizontalFromLeftZeroIndex);
            var a = new PixelCoord(3, 4, 100, 50, PixelCoordSpace.FromBottomLeft, Index.ZeroIndex);
            Assert.Equal(5, a.DistanceFrom(new PixelCoord(0, 0, 100, 50, PixelCoordSpace.FromBottomLeft, Index.ZeroIndex)), 12);

            // The box from (0, 10) top left to (10, 0) bottom right holds (3, 4) but not its edge at x = 10.
            var tl = new PixelCoord(0, 10, 100, 50, PixelCoordSpace.FromBottomLeft, Index.ZeroIndex);
            var br = new PixelCoord(10, 0, 100, 50, PixelCoordSpace.FromBottomLeft, Index.ZeroIndex);
            Assert.True(a.BoundedBy(tl, br));
            Assert.False(new PixelCoord(10, 4, 100, 50, PixelCoordSpace.FromBottomLeft, Index.ZeroIndex).BoundedBy(tl, br));
            Assert.True(new PixelCoord(10, 4, 100, 50, PixelCoordSpace.FromBottomLeft, Index.ZeroIndex).BoundedBy(tl, br, 1));
        }

        public class Part
        {
            public Length Size;
            public Mass Weight;
            public Temperature Heat;
            public Angle Turn;
            public Length? Spare;
            public Length? Missing;
        }

        [Fact]
        public void AQuantityIsSavedAsOneNumberAndComesBackEqual()
        {
            var part = new Part
            {
                Size = new Length(1.5),
                Weight = new Mass(2.25),
                Heat = new Temperature(300.5),
                Turn = new Angle(0.75, AngleUnit.Rad),
                Spare = new Length(12345678.125),
            };
            string json = Helper.Write(part);
            Assert.Contains("\"Size\": 1.5", json);
            Assert.Contains("\"Weight\": 2.25", json);
            Assert.Contains("\"Heat\": 300.5", json);

            Part back = Helper.ConvertJsonText<Part>(json);
            Assert.Equal(part.Size, back.Size);
            Assert.Equal(part.Weight.Kg, back.Weight.Kg);
            Assert.Equal(part.Heat.Kelvin, back.Heat.Kelvin);
            Assert.Equal(0.75, back.Turn.Rad, 12);
            Assert.Equal(part.Spare, back.Spare);
            Assert.Null(back.Missing);
        }
    }
}
