/*
 * Static shock-physics helpers: open-air blast estimates (similarity radius, Sadovsky
 * overpressure, duration, front speed and temperature, TNT equivalence, scaled distance) and
 * linear Hugoniot tools for plate impact. For impact, SolveSpeed finds the interface particle
 * speed and PRESSURE the shock pressure. FullSolution_SpallingLengthOfPlate_NormalImpact then
 * turns transit times into the spall depth that ComponentHealth_Abstract.SpallingCalc reads. Most
 * Hugoniot code first converts to g/cm³ and km/s, so products come out directly in GPa.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Units;
using System;

namespace SeltaVel.Core.Ballistics.Final.Shocks
{

    // for interior fragmentation rating and two steps


    public class Shock
    {
        // Strong blasts and dimensional analysis
        // R = (E*t^2/rho0)^0.2
        public static Length SimilaritySolution_RadiusAtTime(Energy E, Time t)
        {
            // xi scales the energy inside the fifth root and rho0 is air at 1.225 kg/m³; 1 MJ
            // after 1 ms gives (1e6 × 1e-6 / 1.225 × 1.05)^0.2 ≈ 0.97 m.
            double xi = 1.05;

            Density rho0 = new Density(1.225, DensityUnit.KgPerMeterCubed);
            Length R = new Length(Math.Pow(E.Joules * (t.Seconds * t.Seconds / rho0.KgPerMeterCubed) * xi, 0.2), LengthUnit.Meters);
            return R;
        }

        public static Pressure FriedlanderPressureEq(Pressure Ppeak, Time tFirst0, Time timeOfInterest)
        {
            throw new Exception("Couldn't be bothered removing doubles.");
        }

        public static double FriedlanderPressureEq_PositiveImpulse(Pressure Ppeak, Time tFirst0, Time timeOfInterest)
        {
            // With a = 1 the impulse reduces to Ppeak·t⁺/e ≈ 0.368·Ppeak·t⁺, returned as a raw
            // double in Pa·s.
            double a = 1.0;
            double i = (Ppeak.NewtonPerMsquared * tFirst0.Seconds) / (a * a) * (a - 1.0 + Math.Exp(-a));
            return i;
        }

        // These are the old formulae, they output in atmospheres.
        public static Pressure Sadovsky_OpenAir(Mass M, Length range)
        {
            // Terms fall as R⁻¹, R⁻², R⁻³ with M in kg and R in m; 1 kg at 10 m gives 0.084 +
            // 0.027 + 0.007 ≈ 0.118 atm.
            double pAtm = 0.84 * Math.Pow(M.Kg, 0.33) / range.Meters +
                          2.70 * Math.Pow(M.Kg * M.Kg, 0.33) / (range.Meters * range.Meters) +
                          7.00 * M.Kg / (range.Meters * range.Meters * range.Meters);
            return new Pressure((float)pAtm, PressureUnit.atm);
        }

        // DOIs in Ar? WS: https://core.ac.uk/download/pdf/30386032.pdf
        public static Pressure Sadovsky_OpenSurface(Mass M, Length range)
        {
            // Same form with larger coefficients; 1 kg at 10 m gives 0.147 atm.
            double pAtm = 0.95 * Math.Pow(M.Kg, 0.3333) / range.Meters +
                          3.9 * Math.Pow(M.Kg * M.Kg, 0.3333) / (range.Meters * range.Meters) +
                          13.00 * M.Kg / (range.Meters * range.Meters * range.Meters);
            return new Pressure((float)pAtm, PressureUnit.atm);
        }

        public static Time Sadovsky_PositiveShockTime(Mass M, Length range)
        {
            // 1 kg at 100 m gives 1.3 × 1 × 10 × 0.001 = 0.013 s.
            double tau = 1.3 * Math.Pow(M.Kg, 1.0/6.0) * Math.Sqrt(range.Meters) * 0.001;
            return new Time(tau, TimeUnit.Seconds);
        }

        public static Speed Sadovsky_VelocityOfShockFront(Pressure P)
        {
            // At 1 atm overpressure the front moves √1.86 ≈ 1.36 times the sound speed.
            return new Speed(EnergyConst.speedOfSound * Math.Sqrt(1 + 0.86 * P.atm), SpeedUnit.MetresPerSecond);
        }

        public static Temperature Sadovsky_TemperatureShockFront(Pressure P)
        {
            // 0 atm returns 288 K; 1 atm gives 288 × 2 × 8 / 13 ≈ 354 K.
            return new Temperature(288 * (1 + P.atm) * (7 + P.atm) / (7 + 6 * P.atm), TemperatureUnit.Kelvin);
        }

        public static Mass MassOfTnT(Mass massExplosives, double HeatOfExplosion)
        {
            // A HeatOfExplosion of 4.19 returns the same mass; doubling it doubles the equivalent.
            return massExplosives * (HeatOfExplosion / 4.19);
        }

        public static double Z(Length R, Mass M)
        {
            // 8 kg at 10 m gives about 5.
            return R.Meters / Math.Pow(M.Kg, 0.3333);
        }

        public static Speed SHOCK_VELOCITY(Speed speedOfSoundInMaterial, double velocityCoefficient, Speed particleVelocity)
        {
            Speed U = speedOfSoundInMaterial + particleVelocity * velocityCoefficient;
            return U;
        }

        public static Pressure PRESSURE(Density rho0, Speed c0, Speed u1, double s)
        {
            // P = ρ0·up·(c0 + s·up). With ρ0 2.785 g/cm³, c0 5.328 km/s, s 1.336 and up 0.5 km/s
            // this is 2.785 × 0.5 × 5.996 ≈ 8.35 GPa.
            double P = rho0.gPerCM3 * c0.KmPerSecond * u1.KmPerSecond +
                       rho0.gPerCM3 * s * u1.KmPerSecond * u1.KmPerSecond;
            return new Pressure((float)P, PressureUnit.GigaPascal);
        }

        public static Pressure PRESSURE(Density rho0, Speed cL, Speed u1)
        {
            // Acoustic form with no s term.
            double P = rho0.gPerCM3 * cL.KmPerSecond * u1.KmPerSecond;
            return new Pressure((float)P, PressureUnit.GigaPascal);
        }

        public static Pressure PRESSURE(Density rho0, Speed c0, Speed u1, double s, Speed u0)
        {
            // Driven by u0 − u1, the particle speed relative to a flyer at u0, so it falls to zero
            // as u1 reaches u0.
            double P = rho0.gPerCM3 * c0.KmPerSecond * (u0 - u1).KmPerSecond +
                       rho0.gPerCM3 * s * (u0 - u1).KmPerSecond * (u0 - u1).KmPerSecond;
            return new Pressure((float)P, PressureUnit.GigaPascal);
        }

        public static Pressure dPRESSUREdU1(Density rho0, Speed c0, Speed u1, double s, Speed u0)
        {
            // Derivative of the previous overload with respect to u1, −ρ0(c0 + 2s(u0 − u1));
            // negative for positive c0 and s while u1 < u0.
            double P = -2.0 * rho0.gPerCM3 * s * (u0 - u1).KmPerSecond - c0.KmPerSecond * rho0.gPerCM3;
            return new Pressure((float)P, PressureUnit.GigaPascal);
        }

        // First step
        public static Speed SolveSpeed(Pressure _P1, Density _rho0, Speed _c0, double _s)
        {
            double rho0 = _rho0.gPerCM3;
            double c0 = _c0.KmPerSecond;
            double s = _s;
            double P1 = _P1.GigaPascal;
            double a = rho0 * s;
            double b = rho0 * c0;
            double c = -P1;

            // Solves ρ0·s·u² + ρ0·c0·u − P = 0; for positive P, s and density the roots have
            // opposite signs, so the positive one is returned.
            double u1_0 = (-b - Math.Sqrt(b * b - 4 * a * c)) / (2 * a);
            double u1_1 = (-b + Math.Sqrt(b * b - 4 * a * c)) / (2 * a);

            Speed val = (u1_0 < 0) ? new Speed(u1_1, SpeedUnit.KmPerSecond) : new Speed(u1_0, SpeedUnit.KmPerSecond);
            return val;
        }

        public static Speed REREFACTION_LEADING_EDGE_VELOCITY_LAGRANGIANFRAME(Speed c0, Speed u1, double s)
        {
            return c0 + u1 * (2.0 * s);
        }

        // Second step
        // Case where the shock wave meets the rigid body
        public static Speed SolveSpeed(Density _rho0, Speed _c0, double _s, Density _rho0_, Speed _c0_, double _s_, Speed _u0_)
        {
            double rho0 = _rho0.gPerCM3;
            double rho0_ = _rho0_.gPerCM3;
            double c0 = _c0.KmPerSecond;
            double c0_ = _c0_.KmPerSecond;
            double s = _s;
            double s_ = _s_;
            double u0_ = _u0_.KmPerSecond;

            // Equates plate pressure ρ0(c0 + s·u1)u1 with flyer pressure ρ0'(c0' + s'(u0' −
            // u1))(u0' − u1), giving a1·u1² + b1·u1 + c1 = 0.
            double a1 = rho0_ * s_;
            double b1 = -rho0_ * c0_ - rho0_ * s_ * 2.0 * u0_;
            double c1 = rho0_ * c0_ * u0_ + rho0_ * s_ * u0_ * u0_;

            a1 -= rho0 * s;
            b1 -= rho0 * c0;

            double u1_0 = (-b1 - Math.Sqrt(b1 * b1 - 4 * a1 * c1)) / (2 * a1);
            double u1_1 = (-b1 + Math.Sqrt(b1 * b1 - 4 * a1 * c1)) / (2 * a1);


            // Two negative roots leave no physical interface speed and throw; otherwise the first
            // root is kept unless negative.
            if (u1_0 * u1_1 > 0)
            {
                if (u1_0 < 0)
                {
                    throw new ArithmeticException($"{u1_0} or {u1_1}");
                }
            }

            Speed val = (u1_0 < 0) ? new Speed(u1_1, SpeedUnit.KmPerSecond) : new Speed(u1_0, SpeedUnit.KmPerSecond);
            return val;
        }

        public static Pressure PRESSURECl(Density density, Speed particleVelocity, Speed shockVelocity)
        {
            // SI form ρ·u·U in pascals.
            return new Pressure(
                (float)(density.KgPerMeterCubed * particleVelocity.MetresPerSecond * shockVelocity.MetresPerSecond),
                PressureUnit.Pascal);
        }

        public static SpecificVolume SPECIFIC_VOLUME(SpecificVolume v0_, double s, Pressure p1_, Speed c0_)
        {
            double c0 = c0_.KmPerSecond;
            double p1 = p1_.GigaPascal;
            double v0 = v0_.cM3PerGram;

            // This is for Aluminium only for now - no plastic regime

            //    P1 = rho0 * (1.0 / v0 - 1.0 / v1) * (c0 ^ 2 * (1.0 / v0 - 1.0 / v1)) / (1.0 / v0 - (s * (1.0 / v0 - 1.0 / v1)) ^ 2)

            double a = s * s * p1;
            double b = 2 * v0 * s * p1 - s * s * 2 * v0 * p1 + c0 * c0;
            double c = v0 * v0 * p1 - 2 * v0 * s * v0 * p1 + s * s * v0 * v0 * p1 - c0 * c0 * v0;


            // The first root is kept unless negative, then checked against P = c0²(v0 − v1)/(v0 −
            // s(v0 − v1))²; a mismatch over 0.001 GPa throws.
            double u1_0 = (-b - Math.Sqrt(b * b - 4 * a * c)) / (2 * a);
            double u1_1 = (-b + Math.Sqrt(b * b - 4 * a * c)) / (2 * a);


            SpecificVolume v1 =
                (u1_0 < 0) ?
                    new SpecificVolume(u1_1, SpecificVolumeUnit.cM3PerGram) :
                    new SpecificVolume( u1_0, SpecificVolumeUnit.cM3PerGram);

            double cm = c0 * c0 * (v0 - v1.cM3PerGram) / Math.Pow(v0 - s * (v0 - v1.cM3PerGram), 2);

            if (Math.Abs(cm - p1) > 0.001)
            {
                throw new ArithmeticException($"Should balance but does not {cm} {p1}");
            }

            return v1;

        }

        // M O D I F I E D   R E F E R E N C E   V A L U E S
        //c0 = 5328
        //cl = 9380
        //rho = 2.785
        //s = 1.336
        //UTS = 425 MPa

        public static Length FullSolution_SpallingLengthOfPlate_NormalImpact(
            // Details of the flyer
            Density r_flyer,
            Speed c_flyer,
            Speed cl_flyer,
            double s_flyer,
            Length length_flyer,

            // Details of the plate
            Density r_plate,
            Speed c_plate,
            Speed cl_plate,
            double s_plate,
            Pressure UTS_plate,

            // Other details
            Speed u0,
            Angle angle
            )
        {
            Speed u1;
            Pressure P;
            // Equal densities are treated as a symmetric impact, so u0 = 1 km/s gives u1 = 0.5
            // km/s; only density is compared, not the other properties.
            if (r_flyer.gPerCM3 == r_plate.gPerCM3)
            {
                // Calculation for same-material flyer and target
                u1 = u0 / 2;
                P = Shock.PRESSURE(r_flyer, c_flyer, u1, s_flyer);
            }
            else
            {
                u1 = Shock.SolveSpeed(r_plate, c_plate, s_plate, r_flyer, c_flyer, s_flyer, u0);
                P = Shock.PRESSURE(r_plate, c_plate, u1, s_plate);
            }

            // P/(ρ·up) is the plate shock speed in km/s, i.e. mm/µs, so t1 is a transit time in µs
            // over the flyer length in mm.
            double v1 = Math.Abs(P.GigaPascal / (r_plate.gPerCM3 * u1.KmPerSecond));
            double t1 = length_flyer.Mm / Math.Abs(v1);
            Pressure dP1du1 = Shock.dPRESSUREdU1(r_flyer, c_flyer, u1, s_flyer, u0);

            // The slope of flyer pressure over flyer density gives a second speed whose magnitude
            // sets the return time t2 over the same length.
            double v2 = dP1du1.GigaPascal / (r_flyer.gPerCM3);
            double t2 = length_flyer.Mm / Math.Abs(v2);

            // Half the summed time multiplied by the plate shock speed is the spall depth in mm; 2
            // µs at 6 km/s gives 6 mm.
            double tInverse = t1 + t2;

            // Time for separation of shock wave with free surface is:
            double tDetached = tInverse * Math.Abs(v1) / 2;

            // Spall needs the cosine-scaled pressure to exceed plate strength strictly; 60° halves
            // the pressure.
            if (P.GigaPascal * Math.Cos(angle.Rad) > UTS_plate.GigaPascal)
            {
                return new Length(tDetached, LengthUnit.Mm);
            }

            return new Length(0, LengthUnit.Mm);
        }

        public static bool FullSolution_DoesProjectileDisintegrate(
            // Details of the flyer
            Density r_flyer,
            Speed c_flyer,
            Speed cl_flyer,
            double s_flyer,
            Length length_flyer,

            // Other details
            Speed u1,
            Pressure UTS_flyer
            )
        {
            // The flyer breaks up only when ρ·cl·u1 strictly exceeds its tensile strength.
            Pressure PInitial = Shock.PRESSURECl(r_flyer, cl_flyer, u1);

            if (PInitial.GigaPascal > UTS_flyer.GigaPascal)
            {
                return true;
            }

            return false;
        }
    }
}
