using System;
using SeltaVel.Core.DataSources.Scales;

namespace SeltaVel.Core.Misc
{
    public class MergeSort
    {
        public double[] X { get; private set; }
        public int[] I { get; private set; }
        public int StackSize { get; private set; }

        /// <summary>
        /// Stage of a frame: Original means neither half is sorted yet, FirstNest means the left
        /// half is done, and SecondNest means both halves are done and only the merge remains.
        /// </summary>
        private enum CallType
        {
            Original,
            FirstNest,
            SecondNest
        }

        public MergeSort(double[] X)
        {
            this.X = X;
            this.I =new int[X.Length];
            for (int i = 0; i < X.Length; i++)
            {
                I[i] = i;
            }
            // The stack holds one pending frame per level of halving, so 50 entries give far more
            // levels than any array length needs.
            StackSize = 50;


        }

        public MergeSort Sort()
        {
            if (X.Length < 2)
            {
                return this;
            }

            int sp = 0;

            int[] ll = new int[StackSize];
            int[] uu = new int[StackSize];
            CallType[] call=new CallType[StackSize];

            ll[0]= 0;
            uu[0]= X.Length - 1;
            call[0] = CallType.Original;
            int smallSort = 15;

            while (sp >= 0)
            {
                int l = ll[sp];
                int u = uu[sp];
                CallType c=call[sp];

                int m =(int)Math.Floor((l+u)/2.0);
                sp--;

                // Unless it pushes and continues, a frame falls through the stages; e.g. 20
                // elements give m=9 and two halves of 10, so both are insertion-sorted and merged
                // in one pass of the loop.
                if (c == CallType.Original)
                {
                    if (m + 1 - l <= smallSort)
                    {
                        InsertionSortI(l, m);
                    }
                    else
                    {
                        // The parent is pushed before the child, so the child is popped first and
                        // the parent resumes only after the left half is sorted.
                        sp++;
                        ll[sp] = l;
                        uu[sp] = u;
                        call[sp] = CallType.FirstNest;

                        sp++;
                        ll[sp] = l;
                        uu[sp] = m;
                        call[sp] = CallType.Original;
                        continue;
                    }

                }

                if (c == CallType.Original || c == CallType.FirstNest)
                {
                    if (u - m <= smallSort)
                    {
                        InsertionSortI(m + 1, u);
                    }
                    else
                    {
                        sp++;
                        ll[sp] = l;
                        uu[sp] = u;
                        call[sp] = CallType.SecondNest;
                        sp++;
                        ll[sp] = m + 1;
                        uu[sp] = u;
                        call[sp] = CallType.Original;
                        continue;
                    }
                }

                Merge(l, m, u);

                
            }

   

            return this;
        }

        void InsertionSortI(int ll, int uu)
        {
            double t;
            int ti;
            for (int i = ll + 1; i <= uu; i++)
            {
                t = X[i];
                ti = I[i];
                int j = i;
                while (j > ll && X[j - 1] > t)
                {
                    X[j] = X[j - 1];
                    I[j] = I[j - 1];
                    j--;
                }
                X[j] = t;
                I[j] = ti;

            }
        }

        void Merge(int ll, int mm, int uu)
        {

            // The copy takes one element past mm, which stays inside the range because every
            // merged range has at least two elements, so mm+1 ≤ uu.
            int n1 = (mm - ll) + 2;
            double[] x1 = new double[n1];
            int[] i1 = new int[n1];

            for (int i = 0; i < n1; i++)
            {
                x1[i] = X[i + ll];
                i1[i] = I[i + ll];

            }
            int p = 0;
            int q = mm + 1;
            int k0 = ll;
            // Writes at k0 stay behind q, so unread right-half values are never overwritten, while
            // left-half values are read from the x1 copy.
            for (; k0 < q; k0++)
            {

                if (q > uu) break;

                if (x1[p] <= X[q])
                {
                    X[k0] = x1[p];
                    I[k0] = i1[p];
                    p++;
                }
                else
                {
                    X[k0] = X[q];
                    I[k0] = I[q];
                    q++;
                }

            }

            // E.g. merging X=[1,4,2,3] with ll=0, mm=1, uu=3 places 1, 2 and 3, then q=4 breaks
            // the loop with k0=3 and p=1, so X[3] takes x1[1]=4.
            int rangeinter1 = k0;
            int rangeinter2 = q - 1;

            int hi = Math.Max(rangeinter1, rangeinter2);
            int lo = Math.Min(rangeinter1, rangeinter2);
            int range = Math.Abs(hi - lo) + 1;

            // The two scales pair destination slots k0..q−1 one for one with the leftover x1
            // entries from p onward, range entries each.
            LinScale linScale = new LinScale(rangeinter1, rangeinter2, range);
            LinScale transformScale = new LinScale(p, p + q - k0 - 1, range);

            // Once the left half is used up (k0 == q) everything is already in place.
            if (k0 < q)
            for (int k = 0; k < range; k++)
            {
                X[(int)linScale.Xs[k]] = x1[(int)transformScale.Xs[k]];
                I[(int)linScale.Xs[k]] = i1[(int)transformScale.Xs[k]];
            }
        }
    }
}
