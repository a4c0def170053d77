/*
 * Computes a muzzle speed from projectile, charge, barrel and bore inputs: a constructor fills the
 * inputs, then Calculate derives each intermediate value into a public field in turn and returns
 * the speed. The field initializers give a complete default set, which the empty constructor uses
 * as is. The other two constructors overwrite only w, C, bl, Lp, K0 and d, so sd, D, F, beta, vEst
 * and delta keep their defaults.
 */
using SeltaVel.Core.Units;
using UnityEngine;
using SeltaVel.Core.Help;

namespace SeltaVel.Core.Ballistics.Internal
{
    public class MuzzleVelocity
    {
        public float Rba;
        public float A;
        public float w1;
        public float x3;
        public float XETA;
        public float gamma1;
        public float gamma;
        public float M;
        public float Zb;
        public float Esg;
        public float L;
        public float b;
        public float THETA;
        public float THETA1;
        public float xb;
        public float r;
        public float PHI;
        public float Eh;
        public float x0;
        public float w = 0.021428572f;
        public float F = 311430f;
        public float C = 0.006857143f;
        public float d = 0.308f;
        public float bl = 21.74f;
        public float sd = 0.27f;
        public float D = 0.013f;
        public float Lp = 0.056f;
        public float beta = 0.00051f;
        public float vEst = 2548f;
        public float K0 = 0.254f;
        public float delta = 1.62f;
        private float K = 32.17f;

        /// <summary>
        /// Takes the powder tube length and chamber volume directly; each input is scaled by its
        /// matching U factor, and the volume is scaled by the length factor three times.
        /// </summary>
        public MuzzleVelocity(float projectileMassKg, float powderMassKg, float barrelLengthMetres, float powderTubeMetres, float chamberVolumeCubicMetres, float boreDiameterMetres)
        {
            w = (projectileMassKg*U.Kg2Lb);
            C = (powderMassKg*U.Kg2Lb);

            bl = (barrelLengthMetres*U.M2In);

            Lp = (powderTubeMetres*U.M2In);

            K0 = (chamberVolumeCubicMetres*U.M2In*U.M2In*U.M2In);

            d = (boreDiameterMetres*U.M2In);
        }

        /// <summary>
        /// Derives Lp and K0 instead of taking them; delta already holds 1.62 here because field
        /// initializers run before the constructor body.
        /// </summary>
        public MuzzleVelocity(float projectileMassKg, float powderMassKg, float barrelLengthMetres, float boreDiameterMetres)
        {
            w = (projectileMassKg*U.Kg2Lb);
            C = (powderMassKg*U.Kg2Lb);
            bl = (barrelLengthMetres*U.M2In);
            // vl is the charge mass divided by delta, rescaled by 1000 and 1000000; vl2 is the
            // length of a bore-sized cylinder with that volume (0.7853982 is pi/4); vl3 is a
            // quarter of the barrel's bore volume.
            float vl = powderMassKg*1000.0f/(delta*1000000.0f);
            float vl2 = vl/(0.7853982f*boreDiameterMetres*boreDiameterMetres);
            float vl3 = barrelLengthMetres*0.25f*3.1415927f/4.0f*boreDiameterMetres*boreDiameterMetres;
            Lp = vl2*U.M2In;
            K0 = vl3*U.M2In*U.M2In*U.M2In;
            d = boreDiameterMetres*U.M2In;
        }

        public MuzzleVelocity()
        {
        }

        /// <summary>
        /// Each step reads fields set by earlier steps, so their order must stay; calling it again
        /// recomputes and overwrites every intermediate field. A zero C divides by zero, and a
        /// negative Zb or velocitySquared gives NaN through Pow or Sqrt.
        /// </summary>
        public Speed Calculate()
        {
            A = (((d)*(d))/4.0f)*3.1415927f;
            w1 = 1.05f*w;
            // Example: with C equal to w1, Rba = 1.5 / 1.3333 = 1.125; with no charge it is 1.
            Rba = (1.0f + 0.5f*C/w1)/(1.0f + 0.33333334f*C/w1);
            x3 = bl + sd;
            Esg = 0.5f*(w1 + C/3.0f)*vEst*vEst;
            Esg /= K;
            float k = 1.4f;
            int tp = 2900;
            x0 = K0/A;
            Eh = 0.397f*k*(Mathf.Pow(d, 1.5f))*(x3 + x0)*(tp - 300);
            Eh /= 1.7f + 0.38f*(Mathf.Sqrt(d))*(Mathf.Pow(((d*d)/C), 0.86f));
            // XETA is Eh over Esg and raises gamma above gamma1, since gamma = gamma1 +
            // XETA*(gamma1 - 1).
            XETA = Eh/Esg;
            gamma1 = 1.28f;
            gamma = (1.0f + XETA)*(gamma1 - 1.0f) + 1.0f;
            M = K*(A*A*D*D)/(F*C*beta*beta*(w1 + C/3.0f)*Rba*Rba);
            Zb = 1.0f - 0.5f*(gamma - 1.0f)*M;
            float y0 = 0.0361273f;
            L = ((K0 - C/delta/y0)/A);
            float b0 = 0.92f;
            b = (b0 - 1.0f/delta)*C/(A*L)/y0;
            THETA = (D/Lp);
            THETA1 = THETA + 0.5f*(gamma - 1.0f)*M;
            // xb is built in three steps: a power term, a multiplying correction that uses b, then
            // an added correction that also subtracts L*(1 - b).
            xb = L*(Mathf.Pow((1.0f + THETA)/Zb, M/THETA1));
            xb *= 1.0f - gamma*b*M*(1.0f + THETA)*(1.0f + THETA)/((M + THETA1)*(M + 2.0f*THETA1));
            xb += b*L*Zb*((gamma - THETA)*M - 2.0f*THETA*THETA)/((M + THETA1)*(M + 2.0f*THETA1)) - L*(1.0f - b);
            // L*(1 - b) is added to both x3 and xb before their ratio r is taken, and r then feeds
            // PHI.
            r = (x3 + L*(1.0f - b))/(xb + L*(1.0f - b));
            PHI = 2.0f/(gamma - 1.0f)*(1.0f - Mathf.Pow(r, 1.0f - gamma));
            float oose1 = F*C/(w1 + C/3.0f);
            float oose2 = M + Zb*PHI;
            // velocitySquared is K times F*C/(w1 + C/3) times (M + Zb*PHI); its root is scaled by
            // U.Ft2M and returned as metres per second.
            float velocitySquared = K*oose1*oose2;
            float velocityFeetPerSecond = Mathf.Sqrt(velocitySquared);
            return new Speed((double)(velocityFeetPerSecond*U.Ft2M), SpeedUnit.MetresPerSecond);
        }
    }
}
