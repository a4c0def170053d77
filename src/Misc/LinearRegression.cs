/*
 * Fits y = Gradient·x + YAxisCross from closed-form sums in the constructor and stores Pearson's r
 * from the same sums; all-equal x values or an empty array make the denominators zero.
 */
using SeltaVel.Core.Types;
using System;
using System.Linq;

namespace SeltaVel.Core.Misc
{

    //least squares linear regression
    public class LinearRegression
        {
            public double Gradient { get; set; }
            public double YAxisCross { get; set; }
            public double r { get; set; }

            public LinearRegression(Vector2d[] points)
            {

                double sumx  = points.Sum(t => t.x);
                double sumy  = points.Sum(t => t.y);
                double sumxy = points.Sum(t => t.x*t.y);
                double sumx2 = points.Sum(t => t.x*t.x);
                double sumy2 = points.Sum(t => t.y*t.y);
                int n=points.Length;

                double gradnum = (n * sumxy) - (sumx * sumy);
                double gradden = (n * sumx2) - Math.Pow(sumx, 2);

                // For (0,1),(1,3),(2,5): n=3, sumx=3, sumy=9, sumxy=13, sumx2=5, so
                // Gradient=(39−27)/(15−9)=2 and YAxisCross=(9−6)/3=1, and with sumy2=35,
                // r=12/√(6·24)=1.
                Gradient = gradnum/gradden;

                YAxisCross = (sumy - (Gradient * sumx)) / n;

                double fitnum = (n*sumxy) - (sumx*sumy);
                double fitden= Math.Sqrt((n*sumx2 - Math.Pow(sumx,2))*(n*sumy2-Math.Pow(sumy,2)));
                
                r=fitnum/fitden;
            }


        }
}
