/*
 * Evaluates, differentiates and solves the quadratic a·x² + b·x + c and the quartic a·x⁴ + b·x³ +
 * c·x² + d·x + e in float and double, using Horner's form for evaluation. The root finders return
 * Unity vectors whose unused slots hold NaN, or a chosen default for the quadratic. The quartic
 * solver picks a closed-form branch from discriminant-style quantities, and Newton–Raphson steps
 * are available to refine a root. A value counts as a root when its polynomial's magnitude is
 * below a fixed threshold.
 */
using System;
using UnityEngine;

namespace SeltaVel.Core.Maths
{
    public class QuadraticEquation
    {
        public const double ZERO_THRESHOLD = 0.000001;

        public static float Evaluatef(float a, float b, float c, float x)
        {
            // Horner form: c + x·(b + x·a) equals a·x² + b·x + c with one fewer multiplication.
            return c + x * (b +  x * a);
        }

        public static float EvaluateDerivativef(float a, float b, float c, float x)
        {
            return b + x*2F*a;
        }

        public static double EvaluateDerivatived(double a, double b, double c, double x)
        {
            return b + x * 2 * a;
        }

        public static double Evaluated(double a, double b, double c, double x)
        {
            return c + x * (b + x * a);
        }


        public static bool IsRoot(float a, float b, float c, float x)
        {
            return (Math.Abs(Evaluatef(a, b, c, x)) < ZERO_THRESHOLD);
        }

        public static bool IsRoot(double a, double b, double c, double x)
        {
            return (Math.Abs(Evaluated(a, b, c, x)) < ZERO_THRESHOLD);
        }


        public static Vector2 GetRoots(float a, float b, float c, float defaultReturn = float.NaN)
        {
            // A near-zero a falls back to the linear equation b·x + c = 0; for a = 0, b = 2, c =
            // -4 this returns (2, default). When b is also near zero there is no single root, and
            // both slots get the default.
            if (Math.Abs(a) < ZERO_THRESHOLD)
            {
                if (Math.Abs(b) < ZERO_THRESHOLD)
                {
                    return new Vector2(defaultReturn, defaultReturn);
                }

                return new Vector2((float)(-c / b), defaultReturn); 
            }

            // a, b and c are floats, so the discriminant is computed in float before Math.Sqrt
            // widens it to double.
            var discriminiant = b*b - 4*a*c;
            if (discriminiant >= 0)
            {
                var Sqrt = Math.Sqrt(discriminiant);

                var x01 = (-b - Sqrt)/(2*a);
                // Adding Sqrt/a to (-b - Sqrt)/(2a) gives (-b + Sqrt)/(2a). For a = 1, b = -3, c =
                // 2: discriminant 1, x01 = 1, x02 = 2.
                var x02 = x01 + (Sqrt/a);

                // A negative a reverses which of the two is smaller, so the pair is ordered with
                // the lower root in x.
                if (x01 < x02)
                {
                    return new Vector2((float)x01, (float)x02);
                }
                else
                {
                    return new Vector2((float)x02, (float)x01);
                }
            }
            else
            {
                // A negative discriminant has no real roots, so both slots get the default.
                return new Vector2(defaultReturn, defaultReturn);
                // complex solution
            }
        }      

        /// <summary>
        /// Minimum and maximum of the values at x1, x2 and the turning point -b/2a, held inside
        /// x1..x2. For example, a 1, b -2, c 0 on 0..3 gives (-1, 3), and on 2..3 gives (0, 3).
        /// </summary>
        public static Vector2 GetMinMaxOnInterval(float a, float b, float c, float x1, float x2)
        {
            var y1 = Evaluatef(a,b,c,x1);
            var y2 = Evaluatef(a, b, c, x2);

            // Only an exact zero takes this path, where a straight line has its extremes at the
            // ends. A tiny nonzero a still goes through the turning-point path.
            if (a == 0)
            {
                return new Vector2(Mathf.Min(y1, y2), Mathf.Max(y1, y2));
            }

            // Clamping the turning point into the interval makes y3 repeat an endpoint value when
            // the vertex lies outside, so the three-way min and max stay correct.
            var inflection = Mathf.Clamp(-b/(2*a), Mathf.Min(x1, x2), Mathf.Max(x1, x2));
            var y3 = Evaluatef(a, b, c, inflection);

            return new Vector2(Mathf.Min(new[] {y1, y2, y3}), Mathf.Max(new[] {y1, y2, y3}));
        }
    }


    public class QuarticEquation
    {
        public const double ROOT_THRESHOLD = 0.000001;

        public static float Evaluatef(float a, float b, float c, float d, float e, float x)
        {
            // Horner form of the quartic.
            return e + x*(d + x*(c + x*(b + x*a)));
        }

        public static float EvaluateDerivativef(float a, float b, float c, float d, float e, float x)
        {
            // Derivative 4a·x³ + 3b·x² + 2c·x + d in Horner form.
            return d + x * (2 * c + x * (3 * b + x * 4 * a));
        }

        public static double EvaluateDerivatived(double a, double b, double c, double d, double e, double x)
        {
            return d + x * (2 * c + x * (3 * b + x * 4 * a));
        }

        public static double Evaluated(double a, double b, double c, double d, double e, double x)
        {
            return e + x * (d + x * (c + x * (b + x * a)));
        }


        public static bool IsRoot(float a, float b, float c, float d, float e, float x)
        {
            return (Math.Abs(Evaluatef(a, b, c, d, e, x)) < ROOT_THRESHOLD);
        }

        public static bool IsRoot(double a, double b, double c, double d, double e, double x)
        {
            return (Math.Abs(Evaluated(a, b, c, d, e, x)) < ROOT_THRESHOLD);
        }


        public static Vector4 GetRoots(double a, double b, double c, double d, double e)
        {
            // Dividing by a makes the polynomial monic, so a must be nonzero. From here on a is
            // not used again.
            b /= a;
            c /= a;
            d /= a;
            e /= a;
            var b2 = b*b;
            var b3 = b2*b;
            var c2 = c*c;
            var c3 = c2*c;

            // k1 and k2 are the coefficients p and q of the depressed quartic from x = y - b/4,
            // and k3 and k4 are Δ0 and Δ1. k5 = Δ1² - 4Δ0³ is -27 times the discriminant, so a
            // positive k5 means a negative discriminant. k6 is the quantity D used to classify
            // repeated roots, and k7 equals 8·k2.
            var k1 = (8*c - 3*b2)/8;
            var k2 = (b3 - 4*b*c + 8*d)/8;
            var k3 = c2 - 3*b*d + 12*e;
            var k4 = 2*c3 - 9*b*c*d + 27*b2*e + 27*d*d - 72*c*e;
            var k5 = k4*k4 - 4*k3*k3*k3;
            var k6 = 64*e + 16*(b2*c - c2 - b*d) - 3*b2*b2;
            var k7 = b3 + 8*d - 4*b*c;

            // Handles the cases with exactly two real roots: a negative discriminant, or a zero
            // discriminant with one real double root and a complex pair. Only the first two slots
            // are filled.
            if (k5 > 0 || (k5 == 0 && (k6 > 0 || (k1 > 0 && (k6 != 0 || k7 != 0)))))
            {
                double q;
                if (k3 == 0)
                {
                    q = k4;
                }
                else
                {
                    // q is the cube of Cardano's Q. When k3 is zero, or the sum cancels to zero,
                    // k4 is used instead so that the cube root below is not zero.
                    q = (k4 + Math.Sqrt(k5))/2.0;

                    if (q == 0)
                    {
                        q = k4;
                    }
                }
                // Math.Pow returns NaN for a negative base with a fractional exponent, so the cube
                // root is taken of |q| and the sign is restored.
                var q3 = Math.Sign(q)*Math.Pow(Math.Abs(q), 1/3.0);
                // p is S², where the candidate root pairs are -b/4 - S ± ½√Q and -b/4 + S ± ½√(Q -
                // 2k2/S). A positive p gives a real S.
                double p = ((q3 + k3/q3 - 2*k1)/12);
                if (p > 0)
                {
                    var P = Math.Sqrt(p);
                    // A negative Q makes the first pair complex, so the other pair is used, with
                    // its radicand reduced by 2·k2/S.
                    var Q = -4*p - 2*k1 + k2/P;
                    float x1, x2;
                    if (Q >= 0)
                    {
                        var Q0 = Math.Sqrt(Q);
                        x1 = (float)(-b / 4 - P - Q0 / 2);
                        x2 = x1 + (float)Q0;
                    }
                    else
                    {
                        Q -= 2 * k2 / P;
                        double Qpos;
                        // A slightly negative radicand is clamped to zero, which gives a double
                        // root.
                        if (Q <= 0)
                        {
                            Qpos = 0;
                        }
                        else
                        {
                            Qpos = Math.Sqrt(Q);
                        }
                        x1 = (float)(-b / 4 + P - Qpos / 2);
                        x2 = x1 + (float)Qpos;

                    }
                    return new Vector4(x1,x2,float.NaN,float.NaN);
                }
                // With S² not positive, the cube root is rotated by 120°, q3 times e^(2πi/3). This
                // makes S² the complex number pnew + i·qnew.
                var cosTheta = -q3/2.0;
                var sinTheta = q3*Math.Sqrt(3)/2.0;
                var q32 = q3*q3;
                var pnew = (cosTheta + k3*cosTheta/q32 - 2*k1)/12;
                var qnew = (sinTheta - k3*sinTheta/q32)/12;
                var t3 = pnew*pnew + qnew*qnew;
                // p becomes |S²|, and a1 + i·b1 is the principal square root S, with the sign of
                // b1 following qnew.
                p = Math.Sqrt(t3);
                var a1 = Math.Sqrt((p + pnew)/2);
                var b1 = Math.Sign(qnew)*Math.Sqrt((p - pnew)/2);
                // Rs + i·Rl is -4S² - 2k1 + k2/S, using 1/S = (a1 - i·b1)/|S|² and |S|² = p.
                var Rs = -4*(a1*a1 - b1*b1) - 2*k1 + k2*a1/p;
                var Rl = -8*(a1*b1) - k2*b1/ p;
                var mod = Rs*Rs + Rl*Rl;
                // rp0 is the real part of √(Rs + i·Rl). Its imaginary part must be 2·|b1| in size
                // to cancel S's, so the real part squared is the modulus minus 4·b1².
                var rp0 = Math.Sqrt(Math.Sqrt(mod) - 4*b1*b1);

                float root1;
                // The sign of rp0/2 is chosen from the signs of b1 and Rl so that the imaginary
                // parts cancel.
                if ((b1 < 0 && Rl < 0) || (b1 > 0 && Rl > 0))
                    root1 = (float) (-b/4 - a1 + rp0/2);
                else
                    root1 = (float) (-b/4 - a1 - rp0/2);


                // Qs + i·Ql is the radicand for the other pair, -4S² - 2k1 - k2/S.
                var Qs = Rs - 2*k2*a1/p;
                var Ql = Rl - 2*k2*b1/p;
                mod = Qs*Qs + Ql*Ql;
                var rp1 = Math.Sqrt(Math.Sqrt(mod) - 4*b1*b1);
                
                float root2;
                if ((b1 < 0 && Ql < 0) || (b1 > 0 && Ql > 0))
                    root2 = (float)(-b / 4 + a1 - rp1 / 2);
                else
                    root2 = (float)(-b / 4 + a1 + rp1 / 2);

                return new Vector4(root1, root2 , float.NaN, float.NaN);
            }

            // Positive discriminant: four real roots when k1 and k6 are negative, none otherwise.
            // Also takes the zero-discriminant case with k1 negative, k6 negative or zero and k3
            // nonzero, where two of the four coincide (k6 zero: two double roots).
            if (k5 < 0 || (k1 < 0 && k6 <= 0 && k3 != 0))
            {
                if (k1 < 0 && k6 <= 0)
                {
                    // Trigonometric form: with φ = acos(Δ1 / (2·Δ0^(3/2))), S² = (2·√Δ0·cos(φ/3) -
                    // 2k1)/12. k3 is positive on this path because k5 is not positive and k3 is
                    // nonzero.
                    var p = Math.Sqrt(k3);
                    var pc = (2*p*Math.Cos(Math.Acos(k4/(2*k3*p))/3) - 2*k1)/12;
                    var P = Math.Sqrt(pc);
                    // The four roots are -b/4 - S ± ½√Q and -b/4 + S ± ½√Qt, and they are returned
                    // unsorted.
                    var Q = -4*pc - 2*k1 + k2/P;
                    var Q0 = Math.Sqrt(Q);
                    var X1 = (float) (-b/4 - P - Q0/2);
                    float X2 = X1 + (float)Q0;
                    var Qt = Q - 2*k2/P;
                    var Qt0 = Math.Sqrt(Qt);
                    var Xp1 = (float)(-b / 4 + P - Qt0 / 2);
                    var Xp2 = Xp1 + (float)Qt0;
                    return new Vector4(X1, X2, Xp1, Xp2); 
                }
                else
                {
                    // A positive discriminant without both k1 negative and k6 not positive means
                    // all four roots are complex.
                    return new Vector4(float.NaN, float.NaN, float.NaN, float.NaN);
                }
            }

            // Δ0 zero with D nonzero gives a triple root X1 and a simple root X2, chosen so the
            // roots sum to -b. For x⁴ - 5x³ + 9x² - 7x + 2 = (x - 1)³(x - 2): X1 =
            // -(0.125)/(-0.125) = 1 and X2 = 5 - 3 = 2.
            if (k3 == 0 && k6 != 0)
            {
                var X1 = (float) (-(e - 5*c2/36 + b2*c/24)/(d - 0.5*b*c + b3/8));
                var X2 = (float) (-b) - 3*X1;
                return new Vector4(X1, X1, X1, X2);
            }

            // Δ0 and D both zero give one quadruple root at -b/4.
            if (k3 == 0)
            {
                var root = (float)(-(b/4));
                return new Vector4(root, root, root, root);
            }

            // Cases not caught above, such as zero D and k7 with positive k1 (two complex double
            // roots), return all NaN.
            return new Vector4(float.NaN, float.NaN, float.NaN, float.NaN);
        }

        //If algbetraic methods fail you can't go wrong with some Newton-Raphson		
        public static float NewtonRaphsonf(float a, float b, float c, float d, float e, float startX, int iterations)
        {
            // Each pass applies one step x - f(x)/f'(x); zero iterations return startX unchanged.
            for (int i = 0; i < iterations; i++)
                startX = NewtonRaphsonf(a, b, c, d, e, startX);

            return startX;
        }

        public static double NewtonRaphsond(float a, float b, float c, float d, float e, double startX, int iterations)
        {
            for (int i = 0; i < iterations; i++)
                startX = NewtonRaphsond(a, b, c, d, e, startX);

            return startX;
        }

        public static float NewtonRaphsonf(float a, float b, float c, float d, float e, float startX)
        {
            return (startX - Evaluatef(a, b, c, d, e, startX)/EvaluateDerivativef(a, b, c, d, e, startX));
        }

        /// <summary>
        /// The float coefficients are widened to double for evaluation, so x is refined in double.
        /// </summary>
        public static double NewtonRaphsond(float a, float b, float c, float d, float e, double startX)
        {
            return (startX - Evaluated(a, b, c, d, e, startX) / EvaluateDerivatived(a, b, c, d, e, startX));
        }
    }
}
