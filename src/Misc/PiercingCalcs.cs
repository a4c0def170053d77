/*
 * Collects standalone ballistics formulas that work on the Speed, Mass, Length, Density and Angle
 * unit types: a fragment speed from a charge-to-shell mass ratio, ballistic and form coefficients,
 * a muzzle-velocity estimate, and a set of empirical armour and wood penetration formulas. The
 * class has no fields, so every method depends only on its arguments. Each formula reads its
 * inputs in the units its constants expect (pounds, inches, feet per second, centimetres or SI)
 * and returns either a Length or a bare double. Test and TestVsSpeed feed the penetration formulas
 * through ScaleSource delegates. They estimate shot mass from bore with ApproximateMass, save each
 * series with DataSaver, and plot all saved series on one GnuLinePlot, against bore and against
 * speed respectively.
 */
using System;
using SeltaVel.Core.DataSaving;
using SeltaVel.Core.DataSources;
using SeltaVel.Core.DataSources.Scales;
using SeltaVel.Core.Gnuplot;
using SeltaVel.Core.Units;

namespace SeltaVel.Core.Misc
{
    public class PiercingCalcs
    {
        /// <summary>
        /// Chooses the constant that GurneyEquation adds to the mass ratio before taking the
        /// inverse square root.
        /// </summary>
        public enum GurneyEquationType
        {
            Cylindrical,
            Spherical,
        }

        /// <summary>
        /// Multiplies gurneyVelocity by (shellMass/explosiveMass + c)^−0.5. For a mass ratio of 2,
        /// Cylindrical gives 2.5^−0.5 ≈ 0.632 of gurneyVelocity and Spherical gives 2.6^−0.5 ≈
        /// 0.620. A larger shell-to-charge ratio always lowers the result.
        /// </summary>
        public Speed GurneyEquation(Mass explosiveMass, Mass shellMass, Speed gurneyVelocity, GurneyEquationType type)
        {
            Speed s;

            // Only Cylindrical takes this branch; Spherical, and any integer cast to the enum
            // outside its two names, falls through to the 0.6 branch.
            if (type == GurneyEquationType.Cylindrical)
            {
                s = gurneyVelocity*Math.Pow(shellMass/explosiveMass + 0.5, -0.5);
            }
            else
            {
                s = gurneyVelocity*Math.Pow(shellMass/explosiveMass + 0.6, -0.5);
            }

            return s;
        }

        /// <summary>
        /// Divides mass in kilograms by the squared diameter in metres and by the form coefficient
        /// from CoefficienctOfForm, so a larger coefficient lowers the result. A 10 kg shell of 0.1
        /// m with coefficient 1.518 gives 10/(0.01·1.518) ≈ 659. A zero-length ogive makes the
        /// coefficient 0, and the double division then yields infinity.
        /// </summary>
        public double BallisticCoefficientProjectile(Mass mass, Length diam, Length lengthOfOgive)
        {
            double c = CoefficienctOfForm(lengthOfOgive, diam);

            return mass.Kg/(diam.Meters*diam.Meters*c);
        }

        /// <summary>
        /// Density times length gives mass per unit frontal area in kg/m², which is then divided by
        /// dragCoefficient. A zero drag coefficient gives infinity or NaN by double division.
        /// </summary>
        public double BallisticCoefficientPhysics(Density densityOfShell, Length lengthOfShell, double dragCoefficient)
        {
            return densityOfShell.KgPerMeterCubed*lengthOfShell.Meters/dragCoefficient;
        }

        /// <summary>
        /// Works on the ratio a of ogive length to diameter: f = (4a²+1)/4, and the result is
        /// (2/f)·sqrt((4f−1)/f), because the division binds before the multiply. Since 4f−1 equals
        /// 4a², the root never sees a negative number. For a = 1.5, f = 2.5 and (4f−1)/f = 3.6,
        /// giving 0.8·1.897 ≈ 1.518. The value is 0 at a = 0 and about 5.66 at a = 0.5. It then
        /// falls toward zero as a grows, because 2/f shrinks while the root approaches 2.
        /// </summary>
        public double CoefficienctOfForm(Length lengthOfOgive, Length diameterOfShell)
        {
            double a = lengthOfOgive/diameterOfShell;


            double f = (4.0*a*a + 1.0)/4.0;

            return 2.0/f*Math.Sqrt((4.0*f - 1.0)/f);
        }

        /// <param name="muzzelVelocity">muzzel velocity</param>
        /// <param name="caliber">caliber</param>
        /// <param name="lengthOfPropellant">length of propellant</param>
        public void Designer(Speed muzzelVelocity, Length caliber, Length lengthOfPropellant)
        {
        }

        public void InternalBallistics()
        {
        }

        /// <summary>
        /// Builds a mass t from bore diameter squared, charge length and powder density times a
        /// fixed constant. It then takes h = t/(shot + 0.33t)·ln(barrel/charge) and returns
        /// 1991·sqrt(h) in feet per second. With t equal to the shot mass and a barrel ten
        /// charge-lengths long, h = 2.303/1.33 ≈ 1.731, giving about 2620 ft/s.
        /// </summary>
        public static Speed Benjamin_Robins_MuzzleVelociy(Length barrelLength, Length lengthOfPropellant,
            Density densityOfPowder, Mass massOfShot, Length diameterOfBarrel)
        {
            Mass t = 0.7853981633974483*(diameterOfBarrel*diameterOfBarrel*lengthOfPropellant)*densityOfPowder;

            // A barrel no longer than the charge makes the logarithm zero or negative, so the
            // result is 0 or, from the square root of a negative number, NaN.
            double h = t/(massOfShot + 0.33*t)*Math.Log(barrelLength/lengthOfPropellant);

            return new Speed(1991.0*Math.Sqrt(h), SpeedUnit.FeetPerSecond);
        }

        public static Energy RecoilEnergy(Mass bulletMass, Speed muzzelVelocity, Mass propellantMass)
        {
            return new Energy();
        }

        //L3W D
        /// <param name="V">muzzel velocity</param>
        /// <param name="M">mass of bullet</param>
        public static Length TRESSIDER_WROUGHT_IRON_THREE(Speed V, Mass M, Length Diameter)
        {
            // Power law 10^−4.44205·W^0.5·V^1.5·D^−0.5, with W in pounds, V in feet per second and
            // D in inches; the result is returned in inches. Doubling V multiplies the result by
            // 2^1.5 ≈ 2.83. Test divides the returned Length by the bore before plotting.
            double d = Math.Pow(10, -4.44205)*Math.Pow(M.Pounds, 0.5)*Math.Pow(V.FeetPerSecond, 1.5)*
                       Math.Pow(Diameter.Inches, -0.5);

            return new Length(d, LengthUnit.Inch);
        }

        /// <summary>
        /// Same power-law shape with exponents 0.714, 1.429 and −1.07, except that velocity is
        /// first divided by K. The default K = 1 leaves it unchanged, while K = 2 scales the result
        /// by 2^−1.429 ≈ 0.37. K of zero divides by zero.
        /// </summary>
        public static Length DE_MARRE_MILD_NICKEL_STEEL_THREE(Speed V, Mass M, Length Diameter, double K = 1)
        {
            double d = Math.Pow(10, -4.299)*Math.Pow(M.Pounds, 0.714)*Math.Pow(V.FeetPerSecond/K, 1.429)*
                       Math.Pow(Diameter.Inches, -1.07);

            return new Length(d, LengthUnit.Inch);
        }

        //L11
        public static double DE_MARRE_WROUGHT_IRON(Speed V, Mass M, Length Diameter)
        {
            // Builds d = W·V²/D³ from pounds, feet per second and inches; every bare-double
            // formula below repeats this term, and their constants assume these units. The result
            // is a double rather than a Length, and Test plots it without dividing by the bore.
            double d = M.Pounds/Math.Pow(Diameter.Inches, 3)*Math.Pow(V.FeetPerSecond, 2); //lbs/inch2

            // The result scales as D^0.1542·d^0.7695. For a fixed shot and bore, doubling V
            // multiplies d by 4 and the result by 4^0.7695 ≈ 2.91.
            return 0.00002778*Math.Pow(Diameter.Inches, 0.1542)*Math.Pow(d, 0.7695);
        }

        //17b
        public static double KRUPP_WROUGHT_IRON(Speed V, Mass M, Length Diameter)
        {
            // Unlike its neighbours, this form has no separate diameter factor: D enters only
            // through d, giving 0.00004643·d^0.75.
            double d = M.Pounds/Math.Pow(Diameter.Inches, 3)*Math.Pow(V.FeetPerSecond, 2);

            return 0.00004643*Math.Pow(d, 0.75);
        }

        //12 - gavres
        public static double GAVRE_WROUGHT_IRON(Speed V, Mass M, Length Diameter)
        {
            double d = M.Pounds/Math.Pow(Diameter.Inches, 3)*Math.Pow(V.FeetPerSecond, 2);

            return 0.00002887*Math.Pow(Diameter.Inches, 0.42857)*Math.Pow(d, 0.71429);
        }

        public static double
            FACE_HARDENED_KRUPP_KC_VS_UNCAPPED_AP_PROJECTILES(Speed V, Mass M, Length Diameter)
        {
            double d = M.Pounds/Math.Pow(Diameter.Inches, 3)*Math.Pow(V.FeetPerSecond, 2);
            // Keeping only the square root of d makes the result proportional to V, so doubling
            // speed doubles it.
            return 0.00006659*Math.Pow(d, 0.5);
        }

        public static double DAVIS_HARVEYIZED_NICKELSTEEL_VS_UNCAPPED_AP_PROJECTILES(Speed V, Mass M, Length Diameter)
        {
            double d = M.Pounds/Math.Pow(Diameter.Inches, 3)*Math.Pow(V.FeetPerSecond, 2);

            // D^0.3333·(W/D³)^0.6667 reduces to roughly W^0.667·V^1.333/D^1.667, so a larger bore
            // at fixed shot weight lowers the result.
            return 0.00003466*Math.Pow(Diameter.Inches, 0.3333)*Math.Pow(d, 0.6667);
        }

        public static double DAVIS_HARVEYIZED_NICKELSTEEL_VS_CAPPED_AP_PROJECTILES(Speed V, Mass M, Length Diameter)
        {
            double d = M.Pounds/Math.Pow(Diameter.Inches, 3)*Math.Pow(V.FeetPerSecond, 2);

            // With d raised to 0.625, the result grows as V^1.25, more slowly with speed than the
            // uncapped form's V^1.333.
            return 0.00002887*Math.Pow(Diameter.Inches, 0.25)*Math.Pow(d, 0.625);
        }

        /// <summary>
        /// Velocity is divided by C, and d also carries cos³ of the obliquity Angle in radians.
        /// Angle.Zero leaves d unchanged, while 60° cuts d to 0.125 and the result to 0.125^0.71429
        /// ≈ 0.227 of the normal value. A C of zero divides by zero.
        /// </summary>
        public static double UNIVERSAL_DE_MARRE_NICKELSTEEL(Speed V, Mass M, Length Diameter, Angle Angle, double C = 1)
        {
            double d = M.Pounds/Math.Pow(Diameter.Inches, 3)*Math.Pow(V.FeetPerSecond/C, 2)*
                       Math.Pow(Math.Cos(Angle.Rad), 3);

            return 0.00005021*Math.Pow(Diameter.Inches, 0.07144)*Math.Pow(d, 0.71429);
        }

        /// <summary>
        /// Treats the shot as a solid cylinder of radius D/2 and length 2D and multiplies its
        /// volume by 7750, giving kilograms, so mass grows with D³. For D = 0.1 m the volume is
        /// 0.0025·π·0.2 ≈ 0.00157 m³ and the mass about 12.2 kg; 120 mm, as in TestVsSpeed, gives
        /// about 21.0 kg.
        /// </summary>
        public static Mass ApproximateMass(Length diameter)
        {
            return new Mass(Math.Pow(diameter.Meters/2.0, 2.0)*Math.PI*2.0*diameter.Meters*7750,
                MassUnit.Kg);
        }

        /// <summary>
        /// Plots every penetration formula against bore at a fixed speed. Each delegate turns a
        /// scale value, read as millimetres, into a bore and a shot from ApproximateMass, so
        /// heavier shot goes with larger bore. Formulas returning a Length are divided by that
        /// bore; bare-double formulas are plotted as returned. All sources are saved before any
        /// GnuLine is built, because each GnuLine is built from a SavedData.
        /// </summary>
        public static void Test()
        {
            Speed MuzzelV = new Speed(600, SpeedUnit.MetresPerSecond);
            // Every delegate below reads these bounds, 1 and 500, as millimetres of bore.
            LinScale scale = new LinScale(1, 500);
            // All delegates capture the same MuzzelV, so every series shares one 600 m/s speed.
            ScaleSource graph5 = new ScaleSource(scale,
                delegate(double d) //TRESSIDER
                {
                    Length _bore = new Length(d, LengthUnit.Mm);

                    // Dividing the inch Length by _bore turns penetration into a multiple of the
                    // bore.
                    return TRESSIDER_WROUGHT_IRON_THREE(MuzzelV,
                               ApproximateMass(_bore), _bore)/_bore;
                });

            ScaleSource graph = new ScaleSource(scale,
                delegate(double d) //De_marre_wrough.Iron
                {
                    Length _bore = new Length(d, LengthUnit.Mm);

                    return DE_MARRE_WROUGHT_IRON(MuzzelV,
                        ApproximateMass(_bore),
                        _bore);
                }); //22

            ScaleSource graph2 = new ScaleSource(scale,
                delegate(double d) //KRUPP_WROUGHT_IRON_THREE 
                {
                    Length _bore = new Length(d, LengthUnit.Mm);

                    return KRUPP_WROUGHT_IRON(MuzzelV,
                        ApproximateMass(_bore),
                        _bore);
                }); //17 brassey

            ScaleSource graph3 = new ScaleSource(scale,
                delegate(double d) //GAVRE_WROUGHT_IRON_THREE
                {
                    Length _bore = new Length(d, LengthUnit.Mm);

                    return GAVRE_WROUGHT_IRON(MuzzelV,
                        ApproximateMass(_bore),
                        _bore);
                }); //9 brassey 9

            ScaleSource graph4 = new ScaleSource(scale,
                delegate(double d) //FACE_HARDENED_KRUPP_KC_VS_UNCAPPED_AP_PROJECTILES
                {
                    Length _bore = new Length(d, LengthUnit.Mm);

                    return FACE_HARDENED_KRUPP_KC_VS_UNCAPPED_AP_PROJECTILES(MuzzelV, ApproximateMass(_bore), _bore);
                }); //7.5 brassey 9

            ScaleSource graph5a = new ScaleSource(scale,
                delegate(double d) //DAVIS_HARVEYIZED_NICKELSTEEL_VS_UNCAPPED_AP_PROJECTILES 
                {
                    Length _bore = new Length(d, LengthUnit.Mm);

                    return DAVIS_HARVEYIZED_NICKELSTEEL_VS_UNCAPPED_AP_PROJECTILES(MuzzelV, ApproximateMass(_bore), _bore);
                }); //11 brassey 9

            ScaleSource graph6 = new ScaleSource(scale,
                delegate(double d) //DAVIS_HARVEYIZED_NICKELSTEEL_VS_CAPPED_AP_PROJECTILES 
                {
                    Length _bore = new Length(d, LengthUnit.Mm);

                    return DAVIS_HARVEYIZED_NICKELSTEEL_VS_CAPPED_AP_PROJECTILES(MuzzelV, ApproximateMass(_bore), _bore);
                }); //7 brassey 9

            ScaleSource graph7 = new ScaleSource(scale,
                delegate(double d)
                {
                    Length _bore = new Length(d, LengthUnit.Mm);

                    return UNIVERSAL_DE_MARRE_NICKELSTEEL(MuzzelV, ApproximateMass(_bore), _bore, Angle.Zero);
                }); //mass 131lbs 22


            ScaleSource graph8 = new ScaleSource(scale,
                delegate(double d)
                {
                    Length _bore = new Length(d, LengthUnit.Mm);

                    return De_marre_Wroght_Iron_Two(MuzzelV,
                               ApproximateMass(_bore),
                               _bore)/
                           _bore;
                });

            ScaleSource graph9 = new ScaleSource(scale,
                delegate(double d)
                {
                    Length _bore = new Length(d, LengthUnit.Mm);

                    return NickelSteel_Two(MuzzelV,
                               ApproximateMass(_bore),
                               _bore)/
                           _bore;
                });

            ScaleSource graph10 = new ScaleSource(scale,
                delegate(double d)
                {
                    Length _bore = new Length(d, LengthUnit.Mm);

                    // With K = 1 the log10 K term is zero, so this series matches graph9 point for
                    // point.
                    return FaceHardened_Two(MuzzelV, ApproximateMass(_bore), _bore, 1)/
                           _bore;
                });

            ScaleSource graph11 = new ScaleSource(scale,
                delegate(double d)
                {
                    Length _bore = new Length(d, LengthUnit.Mm);

                    return DE_MARRE_MILD_NICKEL_STEEL_THREE(MuzzelV, ApproximateMass(_bore), _bore)/
                           _bore;
                });

            // Each DataSaver gets its own name, and Save returns the SavedData later handed to
            // GnuLine; the "X" and "Y" arguments are the same for all twelve.
            var dataSaver = new DataSaver("TRESSIDER");
            SavedData finalData = dataSaver.Save(graph5, "X", "Y");

            var dataSaver1 = new DataSaver("DE_MARRE");
            SavedData finalData1 = dataSaver1.Save(graph, "X", "Y");

            var dataSaver2 = new DataSaver("KRUPP");
            SavedData finalData2 = dataSaver2.Save(graph2, "X", "Y");

            var dataSaver3 = new DataSaver("GAVRE");
            SavedData finalData3 = dataSaver3.Save(graph3, "X", "Y");

            var dataSaver4 = new DataSaver("FACE_HARDENED_KRUPP");
            SavedData finalData4 = dataSaver4.Save(graph4, "X", "Y");

            var dataSaver5 = new DataSaver("DAVIS_UNCAPPED");
            SavedData finalData5 = dataSaver5.Save(graph5a, "X", "Y");

            var dataSaver6 = new DataSaver("DAVIS_CAPPED");
            SavedData finalData6 = dataSaver6.Save(graph6, "X", "Y");


            var dataSaver7 = new DataSaver("DE_MARRE_UNIVERSAL");
            SavedData finalData7 = dataSaver7.Save(graph7, "X", "Y");

            var dataSaver8 = new DataSaver("DE_MARRE_WROUGHT_IRON_TWO");
            SavedData finalData8 = dataSaver8.Save(graph8, "X", "Y");

            var dataSaver9 = new DataSaver("nicklesteel_two");
            SavedData finalData9 = dataSaver9.Save(graph9, "X", "Y");

            var dataSaver10 = new DataSaver("de_marre_facehardened_two");
            SavedData finalData10 = dataSaver10.Save(graph10, "X", "Y");

            var dataSaver11 = new DataSaver("de_marre_nickelsteel_three");
            SavedData finalData11 = dataSaver11.Save(graph11, "X", "Y");


            // Grid, axis labels and Hold are all set before the first Plot call; each of the
            // twelve Plot calls then adds one named GnuLine built from the matching SavedData.
            var gp = new GnuLinePlot();
            gp.Hold = true;
            gp.SetGrid();
            gp.XLabel = "Diameter [mm]";
            gp.YLabel = "Calibres of penetration [-]";

            gp.Plot(new GnuLine("Tressider Wrought Iron", finalData));
            gp.Plot(new GnuLine("De Marre Wrought Iron", finalData1));
            gp.Plot(new GnuLine("Krupp Wrought Iron", finalData2));
            gp.Plot(new GnuLine("Gavre Wrought Iron", finalData3));
            gp.Plot(new GnuLine("Face Hardened Krupp", finalData4));
            gp.Plot(new GnuLine("Davis Uncapped", finalData5));
            gp.Plot(new GnuLine("Davis Capped", finalData6));
            gp.Plot(new GnuLine("De Marre Universal Nickle-Steel", finalData7));
            gp.Plot(new GnuLine("De Marre Wrought Iron (two)", finalData8));
            gp.Plot(new GnuLine("Nickle-Steel (two)", finalData9));
            gp.Plot(new GnuLine("De Marre Facehardened (two) universal", finalData10));
            gp.Plot(new GnuLine("De Marre Nickelsteel (three) (C = 1)", finalData11));
        }

        /// <summary>
        /// Log form of a power law: P = 10^(Pd/0.65), so P^0.65 = V·W^0.5/(D^0.75·10^2.9616), with
        /// imperial inputs and an inch result. A zero speed or mass drives Pd to negative infinity
        /// and the result to 0; a zero diameter gives infinity; negative inputs give NaN.
        /// </summary>
        public static Length De_marre_Wroght_Iron_Two(Speed V, Mass M, Length Diameter)
        {
            double Pd = Math.Log10(V.FeetPerSecond) -
                        2.9616 -
                        0.75 *
                        Math.Log10(Diameter.Inches) +
                        0.5 *
                        Math.Log10(M.Pounds);

            double _P = Math.Pow(10.0, Pd/0.65);

            Length L = new Length(_P, LengthUnit.Inch);

            return L;
        }

        /// <summary>
        /// Same log form with constant 3.00945 and divisor 0.70, so the result grows as V^(1/0.7) ≈
        /// V^1.43.
        /// </summary>
        public static Length NickelSteel_Two(Speed V, Mass M, Length Diameter)
        {
            double Pd = Math.Log10(V.FeetPerSecond) -
                        3.00945 -
                        0.75 *
                        Math.Log10(Diameter.Inches) +
                        0.5*
                        Math.Log10(M.Pounds);

            double x = Pd/0.70;

            double _P = Math.Pow(10.0, x);

            return new Length(_P, LengthUnit.Inch);
        }

        /// <summary>
        /// Subtracting log10 K is the same as dividing V by K. K = 1 adds nothing, K = 0 makes the
        /// result infinite, and a negative K gives NaN.
        /// </summary>
        public static Length FaceHardened_Two(Speed V, Mass M, Length Diameter, double K)
        {
            double Pd = Math.Log10(V.FeetPerSecond) -
                        3.00945 -
                        0.75 *
                        Math.Log10(Diameter.Inches) +
                        0.5 *
                        Math.Log10(M.Pounds) -
                        Math.Log10(K);

            double x = Pd/0.700;

            double _P = Math.Pow(10.0, x);

            return new Length(_P, LengthUnit.Inch);
        }

        /// <summary>
        /// Scales the frontal area π·D²/4, in square feet, by a constant chosen by oak, then
        /// computes d = 0.5·W·V²/(32·scaled area) from pounds and feet per second. Multiplying d by
        /// 12 gives the inch result. The oak constant is about 1.92 times the other, so the same
        /// shot gives about 0.52 of the depth when oak is true.
        /// </summary>
        public static Length EulerAndRobins_OakAndFir(Speed V, Mass M, Length Diameter, bool oak)
        {
            // After the branch, Area holds the scaled value rather than the plain frontal area.
            Area Area = new Area(Diameter.Feet*Diameter.Feet/4.0*Math.PI, AreaUnit.FeetSquared);
            if (oak)
            {
                Area = Area*912190;
            }
            else
            {
                Area = Area*475070;
            }

            double d = 0.5*M.Pounds*V.FeetPerSecond*V.FeetPerSecond/(32.0*Area.FeetSquared);

            Length L = new Length(d*12.0, LengthUnit.Inch);

            return L;
        }

        /// <summary>
        /// Computes 2.306·D·s·log10(1 + V²/10^5), with D in centimetres and V in metres per second,
        /// and returns centimetres. At V ≈ 316 m/s, V² = 10^5 and the logarithm is log10 2 ≈ 0.301,
        /// so D = 10 cm with specific gravity 1 gives about 6.94 cm. V = 0 gives 0.
        /// </summary>
        public static Length GavreAndMetz_Oak(Speed V, double specificGravity, Length Diameter)
        {
            double Pd = 2.306*Diameter.Cm*specificGravity*
                        Math.Log10(1.0 + V.MetresPerSecond*V.MetresPerSecond/Math.Pow(10.0, 5.0));


            return new Length(Pd, LengthUnit.Cm);
        }

        /// <summary>
        /// We test the penetration of the shells vs speed
        /// </summary>
        public static void TestVsSpeed()
        {
            //Diameter
            Length D = new Length(120, LengthUnit.Mm);

            //scale
            LinScale scale = new LinScale(100, 1000);

            // Bore stays at 120 mm while the scale bounds, 100 and 1000, are read as metres per
            // second. ApproximateMass(D) is the same 21.0 kg at every point, so only V varies.
            // Only the seven bare-double formulas are plotted here, none divided by the bore, and
            // their DataSaver names repeat those used in Test.
            ScaleSource graph = new ScaleSource(scale,
                delegate(double d) //De_marre_wrough.Iron
                {
                    var speed = new Speed(d, SpeedUnit.MetresPerSecond);

                    return DE_MARRE_WROUGHT_IRON(speed,
                        ApproximateMass(D),
                        D);
                }); //22

            ScaleSource graph2 = new ScaleSource(scale,
                delegate(double d) //KRUPP_WROUGHT_IRON_THREE 
                {
                    var speed = new Speed(d, SpeedUnit.MetresPerSecond);

                    return KRUPP_WROUGHT_IRON(speed,
                        ApproximateMass(D),
                        D);
                }); //17 brassey

            ScaleSource graph3 = new ScaleSource(scale,
                delegate(double d) //GAVRE_WROUGHT_IRON_THREE
                {
                    var speed = new Speed(d, SpeedUnit.MetresPerSecond);

                    return GAVRE_WROUGHT_IRON(speed,
                        ApproximateMass(D),
                        D);
                }); //9 brassey 9

            ScaleSource graph4 = new ScaleSource(scale,
                delegate(double d) //FACE_HARDENED_KRUPP_KC_VS_UNCAPPED_AP_PROJECTILES
                {
                    var speed = new Speed(d, SpeedUnit.MetresPerSecond);

                    return FACE_HARDENED_KRUPP_KC_VS_UNCAPPED_AP_PROJECTILES(speed, ApproximateMass(D), D);
                }); //7.5 brassey 9

            ScaleSource graph5a = new ScaleSource(scale,
                delegate(double d) //DAVIS_HARVEYIZED_NICKELSTEEL_VS_UNCAPPED_AP_PROJECTILES 
                {
                    var speed = new Speed(d, SpeedUnit.MetresPerSecond);

                    return DAVIS_HARVEYIZED_NICKELSTEEL_VS_UNCAPPED_AP_PROJECTILES(speed, ApproximateMass(D), D);
                }); //11 brassey 9

            ScaleSource graph6 = new ScaleSource(scale,
                delegate(double d) //DAVIS_HARVEYIZED_NICKELSTEEL_VS_CAPPED_AP_PROJECTILES 
                {
                    var speed = new Speed(d, SpeedUnit.MetresPerSecond);

                    return DAVIS_HARVEYIZED_NICKELSTEEL_VS_CAPPED_AP_PROJECTILES(speed, ApproximateMass(D), D);
                }); //7 brassey 9

            ScaleSource graph7 = new ScaleSource(scale,
                delegate(double d)
                {
                    var speed = new Speed(d, SpeedUnit.MetresPerSecond);

                    return UNIVERSAL_DE_MARRE_NICKELSTEEL(speed, ApproximateMass(D), D, Angle.Zero);
                }); //mass 131lbs 22

            var dataSaver1 = new DataSaver("DE_MARRE");
            SavedData finalData1 = dataSaver1.Save(graph, "X", "Y");

            var dataSaver2 = new DataSaver("KRUPP");
            SavedData finalData2 = dataSaver2.Save(graph2, "X", "Y");

            var dataSaver3 = new DataSaver("GAVRE");
            SavedData finalData3 = dataSaver3.Save(graph3, "X", "Y");

            var dataSaver4 = new DataSaver("FACE_HARDENED_KRUPP");
            SavedData finalData4 = dataSaver4.Save(graph4, "X", "Y");

            var dataSaver5 = new DataSaver("DAVIS_UNCAPPED");
            SavedData finalData5 = dataSaver5.Save(graph5a, "X", "Y");

            var dataSaver6 = new DataSaver("DAVIS_CAPPED");
            SavedData finalData6 = dataSaver6.Save(graph6, "X", "Y");


            var dataSaver7 = new DataSaver("DE_MARRE_UNIVERSAL");
            SavedData finalData7 = dataSaver7.Save(graph7, "X", "Y");


            // Same setup as Test except for the X label; the seven lines are plotted in the order
            // they were saved.
            var gp = new GnuLinePlot();
            gp.Hold = true;
            gp.SetGrid();
            gp.XLabel = "Speed [m/s]";
            gp.YLabel = "Calibres of penetration [-]";


            gp.Plot(new GnuLine("De Marre Wrought Iron", finalData1));
            gp.Plot(new GnuLine("Krupp Wrought Iron", finalData2));
            gp.Plot(new GnuLine("Gavre Wrought Iron", finalData3));
            gp.Plot(new GnuLine("Face Hardened Krupp", finalData4));
            gp.Plot(new GnuLine("Davis Uncapped", finalData5));
            gp.Plot(new GnuLine("Davis Capped", finalData6));
            gp.Plot(new GnuLine("De Marre Universal Nickle-Steel", finalData7));
        }
    }
}
