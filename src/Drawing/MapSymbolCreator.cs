/*
 * Builds flat arrays of points that describe map symbols as line segments: crosses, unit markers
 * by type, circles, arrows, boxes and health bars. Each array is meant to be read two points at a
 * time, and each pair is one segment. That is why a shared corner is written twice, once to end a
 * segment and once to start the next. ForceMarker picks one of the typed marker builders from the
 * marker type. The two bounding-box methods accept any builder wrapped in DelegateFn and replace
 * its points with an enclosing rectangle. The only shared state read is Time.time and the camera
 * data used by the screen-space box.
 */
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using UnityEngine;


namespace SeltaVel.Core.Drawing
{
/// <summary>
/// Stateless holder of static builders. Every method allocates and returns a fresh array sized
/// exactly to the number of points it writes.
/// </summary>
public class MapSymbolCreator
    {
        /// <summary>
        /// Parameterless producer of a point array, so a symbol call with its arguments already
        /// bound, such as () =&gt; MakeCross(p, 1f), can be passed to BoundingBox or
        /// BoundingBoxScreenSpace.
        /// </summary>
        public delegate Vector3[] DelegateFn();


        /// <summary>
        /// Two diagonals of an axis-aligned square of side s centred on p in the XZ plane, with no
        /// rotation. With s = 2 the segments run from p+(-1,0,1) to p+(1,0,-1) and from p+(-1,0,-1)
        /// to p+(1,0,1).
        /// </summary>
        public static Vector3[] MakeCross(Vector3 p, float s)
        {
            int index = 0;
            Vector3[] v = new Vector3[4];
            v[index++] = p + new Vector3(-0.5f, 0f, 0.5f) * s;
            v[index++] = p + new Vector3(0.5f, 0f, -0.5f) * s;
            v[index++] = p + new Vector3(-0.5f, 0f, -0.5f) * s;
            v[index++] = p + new Vector3(0.5f, 0f, 0.5f) * s;
            return v;
        }



        /// <summary>
        /// Dispatches on type, checking the Flag and plain variant together, in order: ship, plane,
        /// land, all-terrain, structure, blueprint. Any other value goes to ForceMarkerFortress,
        /// which only sizes its array for Fortress and FlagFortress. For any other type its array
        /// stays empty and the first write throws IndexOutOfRangeException. Every typed builder
        /// places each offset the same way: Vector3.Scale(s, offset), then rotation by r, then p
        /// added. For example, s = (2,1,4) turns offset (-0.5,0,0.5) into (-1,0,2) before r and p
        /// apply.
        /// </summary>
        public static Vector3[] ForceMarker(Vector3 p, Quaternion r, ForceMarkerType type, Vector3 s)
        {
            if (type == ForceMarkerType.FlagShip || type == ForceMarkerType.Ship)
            {
                return ForceMarkerShip(p, r, type, s);
            }
            if (type == ForceMarkerType.FlagPlane || type == ForceMarkerType.Plane)
            {
                return ForceMarkerPlane(p, r, type, s);
            }
            if (type == ForceMarkerType.Land || type == ForceMarkerType.FlagLand)
            {
                return ForceMarkerLand(p, r, type, s);
            }
            if (type == ForceMarkerType.AllTerrain || type == ForceMarkerType.FlagAllTerrain)
            {
                return ForceMarkerAllTerrain(p, r, type, s);
            }
            if (type == ForceMarkerType.FlagStructure || type == ForceMarkerType.Structure)
            {
                return ForceMarkerStructure(p, r, type, s);
            }
            if (type == ForceMarkerType.Blueprint)
            {
                return ForceMarkerBlueprint(p, r, type, s);
            }
            return ForceMarkerFortress(p, r, type, s);
        }

        /// <summary>
        /// Draws 11 segments: the outline of the unit square (four segments), two small X marks in
        /// the two +z corners, and a bracket near the -z edge made of two short uprights at x =
        /// ±0.4 joined across at z = -0.3.
        /// </summary>
        private static Vector3[] ForceMarkerBlueprint(Vector3 p, Quaternion r, ForceMarkerType type, Vector3 s)
        {
            int index = 0;
            Vector3[] v = new Vector3[22];
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, 0f, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, 0f, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, 0f, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, 0f, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, 0f, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, 0f, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, 0f, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, 0f, -0.5f)) + p;
            // Top-left X: (-0.4,0.4)-(-0.2,0.2) crossed by (-0.4,0.2)-(-0.2,0.4); the next four
            // points mirror it at positive x.
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.4f, 0f, 0.4f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.2f, 0f, 0.2f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.4f, 0f, 0.2f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.2f, 0f, 0.4f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.4f, 0f, 0.4f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.2f, 0f, 0.2f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.4f, 0f, 0.2f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.2f, 0f, 0.4f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.4f, 0f, -0.4f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.4f, 0f, -0.3f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.4f, 0f, -0.4f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.4f, 0f, -0.3f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.4f, 0f, -0.3f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.4f, 0f, -0.3f)) + p;
            return v;
        }

        /// <summary>
        /// Builds shapes on three height levels: two thin outlined bars along the ±x edges at y 0,
        /// a 0.8 square at y 0.2, and a 0.6 by 0.4 rectangle at y 0.3. A 0.1-wide strip at y 0.3
        /// runs from z 0.2 out to z 0.6, beyond the +z edge of the square. The plain variant needs
        /// 40 points and the Flag variant needs 44.
        /// </summary>
        public static Vector3[] ForceMarkerLand(Vector3 p, Quaternion r, ForceMarkerType type, Vector3 s)
        {
            int index = 0;
            Vector3[] v = new Vector3[0];
            // Only Land and FlagLand give the array a size; any other type leaves it empty and the
            // first write throws.
            if (type == ForceMarkerType.Land)
            {
                v = new Vector3[40];
            }
            else if (type == ForceMarkerType.FlagLand)
            {
                v = new Vector3[44];
            }
            // Height offsets for the three layers. Because num is an int 0, the first layer and
            // the flag diagonals sit at y 0 before scaling.
            int num = 0;
            float num2 = 0.2f;
            float num3 = 0.3f;
            // Left bar: the outline of x -0.5 to -0.4 across the full z range, drawn as its two
            // long sides and then its two caps; the next eight points repeat it at x 0.4 to 0.5.
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, num, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, num, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.4f, num, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.4f, num, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, num, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.4f, num, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, num, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.4f, num, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, num, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, num, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.4f, num, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.4f, num, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, num, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.4f, num, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, num, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.4f, num, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.4f, num2, -0.4f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.4f, num2, 0.4f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.4f, num2, -0.4f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.4f, num2, 0.4f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.4f, num2, 0.4f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.4f, num2, 0.4f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.4f, num2, -0.4f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.4f, num2, -0.4f)) + p;
            // The first eight points outline the 0.6 by 0.4 rectangle. The last eight outline the
            // strip from z 0.2 to 0.6, whose inner end meets the rectangle's +z edge.
            v[index++] = r * Vector3.Scale(s, new Vector3(0.3f, num3, -0.2f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.3f, num3, 0.2f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.3f, num3, -0.2f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.3f, num3, 0.2f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.3f, num3, 0.2f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.3f, num3, 0.2f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.3f, num3, -0.2f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.3f, num3, -0.2f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.05f, num3, 0.6f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.05f, num3, 0.2f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.05f, num3, 0.6f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.05f, num3, 0.2f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.05f, num3, 0.2f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.05f, num3, 0.2f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.05f, num3, 0.6f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.05f, num3, 0.6f)) + p;
            // The flag adds both diagonals of the outer unit square at the base height, giving 40
            // + 4 = 44 points.
            if (type == ForceMarkerType.FlagLand)
            {
                v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, num, 0.5f)) + p;
                v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, num, -0.5f)) + p;
                v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, num, 0.5f)) + p;
                v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, num, -0.5f)) + p;
            }
            return v;
        }

        /// <summary>
        /// Same layout idea as the land marker but on other heights. Two thin bars from z -0.6 to 0
        /// sit at y 0.4, a unit square at y 0, and a 0.6-wide rectangle from z -0.5 to 0.4 at y
        /// 0.2. It needs 32 points, or 36 for FlagAllTerrain; any other type leaves the array empty
        /// so the first write throws.
        /// </summary>
        public static Vector3[] ForceMarkerAllTerrain(Vector3 p, Quaternion r, ForceMarkerType type, Vector3 s)
        {
            int index = 0;
            Vector3[] v = new Vector3[0];
            if (type == ForceMarkerType.AllTerrain)
            {
                v = new Vector3[32];
            }
            else if (type == ForceMarkerType.FlagAllTerrain)
            {
                v = new Vector3[36];
            }
            float num = 0.4f;
            float num2 = 0f;
            float num3 = 0.2f;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, num, -0.6f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, num, 0f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.4f, num, -0.6f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.4f, num, 0f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, num, 0f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.4f, num, 0f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, num, -0.6f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.4f, num, -0.6f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, num, -0.6f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, num, 0f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.4f, num, -0.6f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.4f, num, 0f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, num, 0f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.4f, num, 0f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, num, -0.6f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.4f, num, -0.6f)) + p;
            // Unit square at the lowest level num2 = 0; the bars above were placed at num = 0.4,
            // so in this symbol the bars are the highest layer.
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, num2, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, num2, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, num2, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, num2, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, num2, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, num2, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, num2, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, num2, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.3f, num3, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.3f, num3, 0.4f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.3f, num3, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.3f, num3, 0.4f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.3f, num3, 0.4f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.3f, num3, 0.4f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.3f, num3, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.3f, num3, -0.5f)) + p;
            // The flag diagonals use num, so they are drawn at the bars' height of 0.4 rather than
            // on the square at 0.
            if (type == ForceMarkerType.FlagAllTerrain)
            {
                v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, num, 0.5f)) + p;
                v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, num, -0.5f)) + p;
                v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, num, 0.5f)) + p;
                v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, num, -0.5f)) + p;
            }
            return v;
        }

        /// <summary>
        /// One closed outline of 20 segments around the unit square, where each side gets a notch
        /// pressed inward by num2 = 0.2 across its middle from -0.25 to 0.25. The path starts and
        /// ends at (-0.5,0,0.5) and goes round clockwise seen from +y. It needs 40 points, or 44
        /// with the flag diagonals.
        /// </summary>
        public static Vector3[] ForceMarkerFortress(Vector3 p, Quaternion r, ForceMarkerType type, Vector3 s)
        {
            int index = 0;
            Vector3[] v = new Vector3[0];
            if (type == ForceMarkerType.Fortress)
            {
                v = new Vector3[40];
            }
            else if (type == ForceMarkerType.FlagFortress)
            {
                v = new Vector3[44];
            }
            // num sets where each notch starts along a side (0.5 - 0.25 = 0.25 from centre) and
            // num2 sets its depth. Tracing the +z side: (-0.5,0.5) to (-0.25,0.5), down to
            // (-0.25,0.3), across to (0.25,0.3), up to (0.25,0.5), then on to the corner
            // (0.5,0.5).
            float num = 0.25f;
            float num2 = 0.2f;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, 0f, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f + num, 0f, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f + num, 0f, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f + num, 0f, 0.5f - num2)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f + num, 0f, 0.5f - num2)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f - num, 0f, 0.5f - num2)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f - num, 0f, 0.5f - num2)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f - num, 0f, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f - num, 0f, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, 0f, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, 0f, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, 0f, 0.5f - num)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, 0f, 0.5f - num)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f - num2, 0f, 0.5f - num)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f - num2, 0f, 0.5f - num)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f - num2, 0f, -0.5f + num)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f - num2, 0f, -0.5f + num)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, 0f, -0.5f + num)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, 0f, -0.5f + num)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, 0f, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, 0f, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f - num, 0f, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f - num, 0f, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f - num, 0f, -0.5f + num2)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f - num, 0f, -0.5f + num2)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f + num, 0f, -0.5f + num2)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f + num, 0f, -0.5f + num2)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f + num, 0f, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f + num, 0f, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, 0f, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, 0f, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, 0f, -0.5f + num)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, 0f, -0.5f + num)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f + num2, 0f, -0.5f + num)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f + num2, 0f, -0.5f + num)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f + num2, 0f, 0.5f - num)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f + num2, 0f, 0.5f - num)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, 0f, 0.5f - num)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, 0f, 0.5f - num)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, 0f, 0.5f)) + p;
            // Both diagonals of the unit square at y 0 are appended after the outline has closed.
            if (type == ForceMarkerType.FlagFortress)
            {
                v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, 0f, 0.5f)) + p;
                v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, 0f, -0.5f)) + p;
                v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, 0f, 0.5f)) + p;
                v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, 0f, -0.5f)) + p;
            }
            return v;
        }

        /// <summary>
        /// Two concentric axis-aligned squares, half-sizes 0.5 and 0.45, each drawn as four
        /// segments, so 16 points for every type. The type parameter is not read, so the plain and
        /// Flag structure markers come out the same.
        /// </summary>
        public static Vector3[] ForceMarkerStructure(Vector3 p, Quaternion r, ForceMarkerType type, Vector3 s)
        {
            int index = 0;
            Vector3[] v = new Vector3[0];
            v = new Vector3[16];
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, 0f, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, 0f, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, 0f, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, 0f, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, 0f, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, 0f, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, 0f, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, 0f, -0.5f)) + p;
            // Inner square half-size, giving a 0.05 gap (before scaling) between the two outlines.
            float f = 0.45f;
            v[index++] = r * Vector3.Scale(s, new Vector3(-f, 0f, -f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(f, 0f, -f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(f, 0f, -f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(f, 0f, f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(f, 0f, f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-f, 0f, f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-f, 0f, f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-f, 0f, -f)) + p;
            return v;
        }

        /// <summary>
        /// Outline symmetric about x = 0: a narrow part from z 0.2 up to 0.5, side bars out to x
        /// ±0.5 between z 0 and 0.2, a body tapering to x ±0.05 at z -0.4, and a base from x -0.15
        /// to 0.15 at z -0.5. It needs 28 points, or 32 for FlagPlane; any other type leaves the
        /// array empty so the first write throws.
        /// </summary>
        public static Vector3[] ForceMarkerPlane(Vector3 p, Quaternion r, ForceMarkerType type, Vector3 s)
        {
            int index = 0;
            Vector3[] v = new Vector3[0];
            if (type == ForceMarkerType.Plane)
            {
                v = new Vector3[28];
            }
            else if (type == ForceMarkerType.FlagPlane)
            {
                v = new Vector3[32];
            }
            // The first 16 points trace the +x half and then the whole base edge. The next 12
            // trace the -x half separately and end at the base's left end, so the outline closes
            // without drawing the base twice.
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.1f, 0f, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.1f, 0f, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.1f, 0f, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.1f, 0f, 0.2f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.1f, 0f, 0.2f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, 0f, 0.2f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, 0f, 0.2f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, 0f, 0f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, 0f, 0f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.1f, 0f, 0f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.1f, 0f, 0f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.05f, 0f, -0.4f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.05f, 0f, -0.4f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.15f, 0f, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.15f, 0f, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.15f, 0f, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.1f, 0f, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.1f, 0f, 0.2f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.1f, 0f, 0.2f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, 0f, 0.2f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, 0f, 0.2f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, 0f, 0f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, 0f, 0f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.1f, 0f, 0f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.1f, 0f, 0f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.05f, 0f, -0.4f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.05f, 0f, -0.4f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.15f, 0f, -0.5f)) + p;
            // The flag crosses the outline with two long segments from the top corners (x ±0.1, z
            // 0.5) to the far side of the base waist (x ∓0.05, z -0.5).
            if (type == ForceMarkerType.FlagPlane)
            {
                v[index++] = r * Vector3.Scale(s, new Vector3(-0.1f, 0f, 0.5f)) + p;
                v[index++] = r * Vector3.Scale(s, new Vector3(0.05f, 0f, -0.5f)) + p;
                v[index++] = r * Vector3.Scale(s, new Vector3(0.1f, 0f, 0.5f)) + p;
                v[index++] = r * Vector3.Scale(s, new Vector3(-0.05f, 0f, -0.5f)) + p;
            }
            return v;
        }

        /// <summary>
        /// A pentagon with a square -z half and a point at (0,0,0.5), plus one vertical segment
        /// from the centre up to y 2 before scaling. That makes 12 points, or 16 for FlagShip, and
        /// any other type leaves the array empty so the first write throws.
        /// </summary>
        public static Vector3[] ForceMarkerShip(Vector3 p, Quaternion r, ForceMarkerType type, Vector3 s)
        {
            int index = 0;
            Vector3[] v = new Vector3[0];
            if (type == ForceMarkerType.Ship)
            {
                v = new Vector3[12];
            }
            else if (type == ForceMarkerType.FlagShip)
            {
                v = new Vector3[16];
            }
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, 0f, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, 0f, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, 0f, -0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, 0f, 0f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, 0f, 0f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0f, 0f, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(0f, 0f, 0.5f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, 0f, 0f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, 0f, 0f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, 0f, -0.5f)) + p;
            // The vertical segment is the only part that uses the y axis. Its drawn height is 2 ×
            // s.y, then rotated by r, so it stays upright only if r has no tilt.
            v[index++] = r * Vector3.Scale(s, new Vector3(-0f, 0f, 0f)) + p;
            v[index++] = r * Vector3.Scale(s, new Vector3(-0f, 2f, 0f)) + p;
            // The flag draws an X across the square half of the pentagon, between its corners at z
            // -0.5 and z 0.
            if (type == ForceMarkerType.FlagShip)
            {
                v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, 0f, -0.5f)) + p;
                v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, 0f, 0f)) + p;
                v[index++] = r * Vector3.Scale(s, new Vector3(0.5f, 0f, -0.5f)) + p;
                v[index++] = r * Vector3.Scale(s, new Vector3(-0.5f, 0f, 0f)) + p;
            }
            return v;
        }

        /// <summary>
        /// Calls fn once and keeps the smallest and largest value seen on each axis through
        /// Vectors.Min and Vectors.Max. It then returns four segments outlining the X and Z extents
        /// as one rectangle. The rectangle lies at the lowest y seen, so parts at greater heights,
        /// such as the ship's vertical segment, are flattened onto that level.
        /// </summary>
        public static Vector3[] BoundingBox(DelegateFn fn)
        {
            Vector3[] array = fn();
            // The running extremes start at ±100000. If fn returns no points they are never
            // updated, and the starting values are what end up in the rectangle.
            Vector3 a = new Vector3(100000f, 100000f, 100000f);
            Vector3 a2 = new Vector3(-100000f, -100000f, -100000f);
            foreach (Vector3 vector in array)
            {
                a = Vectors.Min(a, vector);
                a2 = Vectors.Max(a2, vector);
            }
            // The source array is replaced, not added to. The corners go min-min, max-min,
            // max-max, min-max and back, each shared corner written twice.
            array = new Vector3[8];
            int num = 0;
            array[num++] = new Vector3(a.x, a.y, a.z);
            array[num++] = new Vector3(a2.x, a.y, a.z);
            array[num++] = new Vector3(a2.x, a.y, a.z);
            array[num++] = new Vector3(a2.x, a.y, a2.z);
            array[num++] = new Vector3(a2.x, a.y, a2.z);
            array[num++] = new Vector3(a.x, a.y, a2.z);
            array[num++] = new Vector3(a.x, a.y, a2.z);
            array[num++] = new Vector3(a.x, a.y, a.z);
            return array;
        }

        /// <summary>
        /// Like BoundingBox, but each point is first converted into the local frame of the position
        /// and rotation in Get.CamData with Transforms.GlobalToLocal. The extents are taken there,
        /// so the rectangle is aligned with the camera's local X and Y axes instead of the world
        /// axes.
        /// </summary>
        public static Vector3[] BoundingBoxScreenSpace(DelegateFn fn)
        {
            Vector3[] array = fn();
            Vector3 position = Get.CamData.Position;
            Quaternion rotation = Get.CamData.Rotation;
            Vector3 a = new Vector3(100000f, 100000f, 100000f);
            Vector3 a2 = new Vector3(-100000f, -100000f, -100000f);
            foreach (Vector3 vector in array)
            {
                // Min and max are taken on the converted points, so the X, Y and Z extents are
                // measured along the camera's own axes.
                Vector3 vector2 = Transforms.GlobalToLocal(vector, position, rotation);
                a = Vectors.Min(a, vector2);
                a2 = Vectors.Max(a2, vector2);
            }
            array = new Vector3[8];
            int num = 0;
            // Every corner uses the largest local z, a2.z, so the rectangle is built in the local
            // X-Y plane at that depth. It is then converted back with Transforms.LocalToGlobal so
            // it can be drawn in world space like the other symbols.
            array[num++] = Transforms.LocalToGlobal(new Vector3(a.x, a.y, a2.z), position, rotation);
            array[num++] = Transforms.LocalToGlobal(new Vector3(a2.x, a.y, a2.z), position, rotation);
            array[num++] = Transforms.LocalToGlobal(new Vector3(a2.x, a.y, a2.z), position, rotation);
            array[num++] = Transforms.LocalToGlobal(new Vector3(a2.x, a2.y, a2.z), position, rotation);
            array[num++] = Transforms.LocalToGlobal(new Vector3(a2.x, a2.y, a2.z), position, rotation);
            array[num++] = Transforms.LocalToGlobal(new Vector3(a.x, a2.y, a2.z), position, rotation);
            array[num++] = Transforms.LocalToGlobal(new Vector3(a.x, a2.y, a2.z), position, rotation);
            array[num++] = Transforms.LocalToGlobal(new Vector3(a.x, a.y, a2.z), position, rotation);
            return array;
        }

        /// <summary>
        /// Draws an axis-aligned square of half-size 0.1 around p2 in world units, unscaled and
        /// unrotated, then a segment from p2 to p1. Taken together they mark a footprint at p2
        /// joined to the point p1.
        /// </summary>
        public static Vector3[] HeightStand(Vector3 p1, Vector3 p2)
        {
            Vector3[] v = new Vector3[10];
            float num = 0.1f;
            int index = 0;
            v[index++] = new Vector3(-num, 0f, -num) + p2;
            v[index++] = new Vector3(num, 0f, -num) + p2;
            v[index++] = new Vector3(num, 0f, -num) + p2;
            v[index++] = new Vector3(num, 0f, num) + p2;
            v[index++] = new Vector3(num, 0f, num) + p2;
            v[index++] = new Vector3(-num, 0f, num) + p2;
            v[index++] = new Vector3(-num, 0f, num) + p2;
            v[index++] = new Vector3(-num, 0f, -num) + p2;
            // The last pair is the stand itself; it runs from the centre of the square to p1
            // whatever the height difference between them.
            v[index++] = p2;
            v[index++] = p1;
            return v;
        }


        /// <summary>
        /// Approximates a circle of radius s with `lines` chords in the local XZ plane, rotates it
        /// by r and centres it on p. Each chord is stored as its own pair, giving 2 × lines points.
        /// lines = 0 returns an empty array without entering the loop, and a negative value makes
        /// the allocation throw OverflowException.
        /// </summary>
        public static Vector3[] MakeCircle(Vector3 p, Quaternion r, float s, int lines)
        {
            Vector3[] v = new Vector3[lines * 2];
            int index = 0;
            float num = 0f;
            // Step angle 2π / lines. With lines = 4 the step is about 1.5708 and the chords join
            // (s,0,0), (0,0,s), (-s,0,0), (0,0,-s) and back to about (s,0,0).
            float num2 = 6.28318548f / lines;
            for (int i = 0; i < lines; i++)
            {
                v[index++] = p + r * new Vector3(Mathf.Cos(num) * s, 0f, Mathf.Sin(num) * s);
                num += num2;
                // The second endpoint is taken after num advances, so each chord starts where the
                // previous one ended. The last one ends at about 2π, closing the ring up to float
                // error.
                v[index++] = p + r * new Vector3(Mathf.Cos(num) * s, 0f, Mathf.Sin(num) * s);
            }
            return v;
        }




        /// <summary>
        /// Shaft from p1 to p2 plus two barbs of length 0.1 meeting at p2, each barb stored as tip
        /// then p2, for 6 points.
        /// </summary>
        public static Vector3[] Arrow(Vector3 p1, Vector3 p2)
        {
            Vector3[] v = new Vector3[6];
            int index = 0;
            v[index++] = p1;
            v[index++] = p2;
            Vector3 vector = p2 - p1;
            // Overwriting y with a tiny value, instead of the real height difference, keeps the
            // barb direction close to horizontal, so the head lies flat even when p1 and p2 are at
            // different heights.
            vector.y = 0.0001f;
            vector = vector.normalized;
            float num = 0.1f;
            // Turning the direction by ±135° about the y axis sends each barb back from the tip at
            // 45° to the shaft, on either side of it.
            v[index++] = p2 + Quaternion.Euler(0f, 135f, 0f) * vector * num;
            v[index++] = p2;
            v[index++] = p2 + Quaternion.Euler(0f, -135f, 0f) * vector * num;
            v[index++] = p2;
            return v;
        }




        /// <summary>
        /// A small fixed-size diamond, unscaled: sides at x ±0.02, tail point at z -0.05 and nose
        /// point at z 0.15. It is rotated by r, so the nose follows r's forward (+z) direction.
        /// </summary>
        public static Vector3[] Missile(Vector3 p, Quaternion r)
        {
            Vector3[] v = new Vector3[8];
            int index = 0;
            v[index++] = r * new Vector3(-0.02f, 0f, 0f) + p;
            v[index++] = r * new Vector3(0f, 0f, -0.05f) + p;
            v[index++] = r * new Vector3(0f, 0f, -0.05f) + p;
            v[index++] = r * new Vector3(0.02f, 0f, 0f) + p;
            v[index++] = r * new Vector3(0.02f, 0f, 0f) + p;
            v[index++] = r * new Vector3(0f, 0f, 0.15f) + p;
            v[index++] = r * new Vector3(0f, 0f, 0.15f) + p;
            v[index++] = r * new Vector3(-0.02f, 0f, 0f) + p;
            return v;
        }



        /// <summary>
        /// A unit square (half-size 0.5) centred on p, unscaled, that turns about the y axis over
        /// time, for 8 points.
        /// </summary>
        public static Vector3[] TargettingCircle(Vector3 p)
        {
            Vector3[] v = new Vector3[8];
            // The angle grows by 60° per second of Time.time and wraps at 360. For example,
            // Time.time = 7.5 gives 450 % 360 = 90°. The square repeats its look every 90°, so one
            // spin cycle takes 1.5 seconds.
            Quaternion q = Quaternion.Euler(0f, Time.time * 60f % 360f, 0f);
            int index = 0;
            v[index++] = q * new Vector3(-0.5f, 0f, -0.5f) + p;
            v[index++] = q * new Vector3(0.5f, 0f, -0.5f) + p;
            v[index++] = q * new Vector3(0.5f, 0f, -0.5f) + p;
            v[index++] = q * new Vector3(0.5f, 0f, 0.5f) + p;
            v[index++] = q * new Vector3(0.5f, 0f, 0.5f) + p;
            v[index++] = q * new Vector3(-0.5f, 0f, 0.5f) + p;
            v[index++] = q * new Vector3(-0.5f, 0f, 0.5f) + p;
            v[index++] = q * new Vector3(-0.5f, 0f, -0.5f) + p;
            return v;
        }






        /// <summary>
        /// A single segment, the smallest case of the two-points-per-segment layout.
        /// </summary>
        public static Vector3[] Line(Vector3 p1, Vector3 p2)
        {
            Vector3[] v = new Vector3[2];
            int index = 0;
            v[index++] = p1;
            v[index++] = p2;
            return v;
        }




        /// <summary>
        /// Outline of an isosceles triangle with its apex at +z 0.5·s and its base from x -0.4·s to
        /// 0.4·s at z -0.5·s. The offset is scaled before r rotates it, so the apex points along
        /// r's forward direction.
        /// </summary>
        public static Vector3[] FleetMarker(Vector3 p, Quaternion r, float s)
        {
            Vector3[] v = new Vector3[6];
            int index = 0;
            v[index++] = r * (new Vector3(0f, 0f, 0.5f) * s) + p;
            v[index++] = r * (new Vector3(-0.4f, 0f, -0.5f) * s) + p;
            v[index++] = r * (new Vector3(-0.4f, 0f, -0.5f) * s) + p;
            v[index++] = r * (new Vector3(0.4f, 0f, -0.5f) * s) + p;
            v[index++] = r * (new Vector3(0.4f, 0f, -0.5f) * s) + p;
            v[index++] = r * (new Vector3(0f, 0f, 0.5f) * s) + p;
            return v;
        }





        /// <summary>
        /// Four segments outlining an axis-aligned square of side s centred on p. For example, s =
        /// 2 puts the corners at p ± (1,0,1).
        /// </summary>
        public static Vector3[] StaticFleetMarker(Vector3 p, Quaternion r, float s)
        {
            Vector3[] v = new Vector3[8];
            float num = s / 2f;
            float num2 = s / 2f;
            int index = 0;
            v[index++] = new Vector3(-num2, 0f, num) + p;
            v[index++] = new Vector3(num2, 0f, num) + p;
            v[index++] = new Vector3(num2, 0f, num) + p;
            v[index++] = new Vector3(num2, 0f, -num) + p;
            v[index++] = new Vector3(num2, 0f, -num) + p;
            v[index++] = new Vector3(-num2, 0f, -num) + p;
            v[index++] = new Vector3(-num2, 0f, -num) + p;
            v[index++] = new Vector3(-num2, 0f, num) + p;
            return v;
        }

        /// <summary>
        /// Frame for HealthBar: an axis-aligned rectangle of width s and fixed depth 0.02 (z ±0.01)
        /// centred on p.
        /// </summary>
        public static Vector3[] HealthBarHolder(Vector3 p, float s)
        {
            Vector3[] v = new Vector3[8];
            float num = 0.01f;
            float num2 = s / 2f;
            int index = 0;
            v[index++] = new Vector3(-num2, 0f, num) + p;
            v[index++] = new Vector3(num2, 0f, num) + p;
            v[index++] = new Vector3(num2, 0f, num) + p;
            v[index++] = new Vector3(num2, 0f, -num) + p;
            v[index++] = new Vector3(num2, 0f, -num) + p;
            v[index++] = new Vector3(-num2, 0f, -num) + p;
            v[index++] = new Vector3(-num2, 0f, -num) + p;
            v[index++] = new Vector3(-num2, 0f, num) + p;
            return v;
        }

        /// <summary>
        /// One segment starting at the frame's left end, x = -s/2, with length s × healthFraction.
        /// For example, s = 2 and healthFraction = 0.25 give x from -1 to -0.5.
        /// </summary>
        public static Vector3[] HealthBar(Vector3 p, float s, float healthFraction)
        {
            Vector3[] v = new Vector3[2];
            float num = s / 2f;
            int index = 0;
            v[index++] = new Vector3(-num, 0f, 0f) + p;
            // healthFraction is not clamped: 0 gives a zero-length segment, values above 1 run
            // past the frame's right end, and negative values extend left of it.
            v[index++] = new Vector3(-num + s * healthFraction, 0f, 0f) + p;
            return v;
        }
    }
}
