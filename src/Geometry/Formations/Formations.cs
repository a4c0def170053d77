/*
 * Builds placements for group formations as arrays of local positions and rotations, wrapped in a
 * Formation that also records bounds for its first argument. The factory methods in Formations
 * each fill one array from a count and a spacing or radius, and GetFormation dispatches to them by
 * enum. A caller then calls Align with a world position and rotation to get a transformed copy,
 * read through the GetAligned methods, while GetPosition and GetRotation keep returning the local
 * values.
 */
using UnityEngine;


namespace SeltaVel.Core.Geometry.Formations
{
    public class Formation
    {
        public enumFormation eFormation { get; set; }

        public bool FirstArgUsed { get; set; }
        public string FirstArgName { get; set; }
        public float FirstArg { get; set; }
        public float FirstArgMin { get; set; }
        public float FirstArgMax { get; set; }
        public float FirstArgDelta { get; set; }
        
        public bool SecondArgUsed { get; set; }
        public string SecondArgName { get; set; }
        public float SecondArg { get; set; }
        public float SecondArgMin { get; set; }
        public float SecondArgMax { get; set; }
        public float SecondArgDelta { get; set; }

        public bool ThirdArgUsed { get; set; }
        public string ThirdArgName { get; set; }
        public float ThirdArg { get; set; }
        public float ThirdArgMin { get; set; }
        public float ThirdArgMax { get; set; }
        public float ThirdArgDelta { get; set; }

        /// <summary>
        /// Local-space placements as given to the constructor; the array is kept by reference, not
        /// copied.
        /// </summary>
        private PR[] positionsAndRotation = null;
        /// <summary>
        /// Null until Align is called, so the GetAligned methods need an Align call first.
        /// </summary>
        private PR[] alignedPositionsAndRotations = null;

        public Formation(PR[] newPositionsAndRotations)
        {
            positionsAndRotation = newPositionsAndRotations;

        }

        /// <summary>
        /// Take the Position of the Formation and rotations in Local Space and align them to a world position and rotation so that they can be used externally
        /// </summary>
        /// <param name="worldPosition"></param>
        /// <param name="worldRotation"></param>
        public void Align(UnityEngine.Vector3 worldPosition, UnityEngine.Quaternion worldRotation)
        {
            int count = (positionsAndRotation.Length);

            alignedPositionsAndRotations = new PR[count];
            for (int i = 0; i < count; i++)
            {
                // New PR objects are made because PR is a class; transforming the originals in
                // place would change the local placements that GetPosition reads.
                alignedPositionsAndRotations[i] = new PR(positionsAndRotation[i].position, positionsAndRotation[i].rotation);
            }

            foreach (PR p in alignedPositionsAndRotations)
            {
                // The offset is rotated about the formation origin before the world position is
                // added; in the reverse order the translation would be rotated too. For example,
                // local (0,0,10) with a 90° yaw and a world position of (5,0,0) ends at (15,0,0).
                p.position = worldRotation * p.position;
                // The world rotation is on the left, so each unit's local orientation is applied
                // first and the world rotation after it.
                p.rotation = worldRotation * p.rotation;
                p.position += worldPosition;
            }       
        }

        public Vector3 GetPosition(int index)
        {
            return positionsAndRotation[index].position;
        }

        public Quaternion GetRotation(int index)
        {
            return positionsAndRotation[index].rotation;
        }

        public Vector3 GetAlignedPosition(int index)
        {
            return alignedPositionsAndRotations[index].position;
        }

        public Quaternion GetAlignedRotation(int index)
        {
            return alignedPositionsAndRotations[index].rotation;
        }
    }

    public class Formations
    {
        public static Formation GetFormation(enumFormation eFormation, int number, float one, float two, float three)
        {
            switch (eFormation)
            {
                case enumFormation.Circle:
                    return Formations.Circle(number, one, two, three);
                case enumFormation.Column:
                    return Formations.Column(number, one, two, three);
                case enumFormation.Row:
                    return Formations.Row(number, one, two, three);
                case enumFormation.SingleCentred:
                    return Formations.SingleCentred(number, one, two, three);
                case enumFormation.VerticalColumn:
                    return Formations.VerticalColumn(number, one, two, three);
                case enumFormation.DefensiveCircle:
                    return Formations.DefensiveCircle(number, one, two, three);
            }

            // Any enum value not listed falls back to a circle.
            return Formations.Circle(number, one, two, three);
        }

        public static Formation Column(int number, float spacing, float two = 0.0f, float three = 0.0f)
        {
            PR[] outputs = new PR[number];

            for (int i = 0; i < number; i++)
            {
                // Units trail behind the first along negative z, so a spacing of 50 gives z = 0,
                // -50, -100.
                outputs[i] = new PR(new UnityEngine.Vector3(0f, 0f, -spacing * i), UnityEngine.Quaternion.identity);
            }

            // The first-argument bounds (40 to 500 in steps of 25) are stored on the formation;
            // the spacing passed in is not clamped to them.
            Formation formation = new Formation(outputs)
            {
                eFormation = enumFormation.Column, FirstArg = spacing, FirstArgUsed = true, FirstArgName = "Spacing",FirstArgDelta=25.0f,
                FirstArgMin = 40.0f, FirstArgMax = 500.0f
            };

            return formation;
        }

        public static Formation Row(int number, float spacing, float two = 0.0f, float three = 0.0f)
        {
            // Centres the row on x = 0: with 3 units the offsets are -1, 0 and 1 times spacing,
            // and with 4 units they are -1.5, -0.5, 0.5 and 1.5.
            float runningX = -((number-1) / 2f);
            PR[] outputs = new PR[number];

            for (int i = 0; i < number; i++)
            {
                outputs[i] = new PR(new UnityEngine.Vector3((runningX + i)*spacing, 0f, 0f), UnityEngine.Quaternion.identity);
            }

            Formation formation = new Formation(outputs)
            {
                eFormation = enumFormation.Row,
                FirstArg = spacing,
                FirstArgUsed = true,
                FirstArgName = "Spacing",
                FirstArgDelta = 25.0f,
                FirstArgMin = 40.0f,
                FirstArgMax = 500.0f
            };

            return formation;
        }

        public static Formation DefensiveCircle(int number, float range, float two = 0.0f, float three = 0.0f)
        {
            PR[] outputs = new PR[number];
            // Even angular steps, so 4 units give 90° apart; with a count of 0 the loop never runs
            // and the array is empty.
            float angleDifference = 360.0f / number;
            float runningAngle = 0;
            Vector3 startVector = new Vector3(0f, 0f, range);

            for (int i = 0; i < number; i++)
            {
                Quaternion rotation = Quaternion.Euler(0f, runningAngle, 0f);
                // Each unit's rotation is the same yaw used to place it, so its forward axis
                // points out from the centre along its offset.
                outputs[i] = new PR(rotation * startVector, rotation);
                runningAngle += angleDifference;
            }

            Formation formation = new Formation(outputs)
            {
                eFormation = enumFormation.DefensiveCircle, FirstArg = range, FirstArgUsed = true, FirstArgName = "Radius",FirstArgDelta=25.0f,
                FirstArgMin = 40.0f, FirstArgMax = 500.0f
            };

            return formation;
        }

        public static Formation Circle(int number, float range, float two = 0.0f, float three = 0.0f)
        {
            PR[] outputs = new PR[number];
            float angleDifference = 360.0f / number;
            float runningAngle = 0;
            Vector3 startVector = new Vector3(0f,0f,range);

            for (int i = 0; i < number; i++)
            {
                Quaternion rotation = Quaternion.Euler(0f, runningAngle, 0f);
                // The rotation here is the inverse yaw, so positions match DefensiveCircle but
                // orientations are mirrored: at 90° the unit sits on +x and faces -x.
                outputs[i] = new PR(rotation*startVector, Quaternion.Inverse(rotation));
                runningAngle += angleDifference;
            }

            Formation formation = new Formation(outputs)
            {
                eFormation = enumFormation.Circle, FirstArg = range, FirstArgUsed = true, FirstArgName = "Radius",FirstArgDelta=25.0f,
                FirstArgMin = 40.0f, FirstArgMax = 500.0f
            };

            return formation;
        }

        public static Formation VerticalColumn(int number, float spacing, float two = 0.0f, float three = 0.0f)
        {
            PR[] outputs = new PR[number];

            for (int i = 0; i < number; i++)
            {
                // Stacks units upward along y, each pitched 90° about x.
                outputs[i] = new PR(new Vector3(0f, spacing * i, 0f), Quaternion.Euler(90f, 0f, 0f));
            }

            Formation formation = new Formation(outputs)
            {
                eFormation = enumFormation.VerticalColumn, FirstArg = spacing, FirstArgUsed = true, FirstArgName = "Spacing",FirstArgDelta=25.0f,
                FirstArgMin = 40.0f, FirstArgMax = 500.0f
            };

            return formation;
        }

        public static Formation SingleCentred(int number = 1, float one = 0, float two = 0, float three = 0)
        {
            // Always one unit at the origin, whatever count is passed; no argument is marked as
            // used.
            PR[] outputs = new PR[1] { new PR(Vector3.zero, Quaternion.identity) };

            Formation formation = new Formation(outputs) { eFormation = enumFormation.SingleCentred };
            return formation;
        }
    }

    /// <summary>
    /// A mutable reference pair of position and rotation, which is why Align copies each one before
    /// transforming.
    /// </summary>
    public class PR
    {
        public UnityEngine.Vector3 position;
        public UnityEngine.Quaternion rotation;

        public PR(UnityEngine.Vector3 position, UnityEngine.Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }
    }
}
