/*
 * Estimates how strongly a mesh returns a beam straight back toward its source, for every
 * whole-degree azimuth from 0 to 359 and elevation from 0 to 179. For each direction, each
 * triangle of submesh 0 adds its area divided by the square of the angle between the reflected
 * beam and the way back. Faces nearly square to the beam therefore dominate. MeasureAverageReturn
 * fills a 360 by 180 grid and logs the sum.
 */
using System.Collections.Generic;
using SeltaVel.Core.Logger;
using UnityEngine;
namespace SeltaVel.Core.Widgets
{
    public class RadarReturnMeasurement
    {
        private Mesh _mesh;
        private float[] _azimuths;
        private float[] _elevations;
        private float[,] _results;
        
        public RadarReturnMeasurement(Mesh meshToMeasure) {
            _mesh = meshToMeasure;
            _azimuths = new float[360];
            _elevations = new float[180];
            for (int i = 0; i < 360; i++) {
                _azimuths[i] = i;
            }
            for (int j = 0; j < 180; j++) {
                _elevations[j] = j;
            }
            _results = new float[360, 180];
        }
        
        public void MeasureAverageReturn() {
            float total = 0f;
            for (int i = 0; i < _azimuths.Length; i++) {
                for (int j = 0; j < _elevations.Length; j++) {
                    float directionReturn = MeasureReturnFromAzEl(_azimuths[i], _elevations[j]);
                    _results[i, j] = directionReturn;
                    total += directionReturn;
                }
            }
            // Logs the sum over all 64,800 directions, with no division by the count.
            AdvLogger.LogInfo(string.Format("Total return is {0}", total), LogOptions.OnlyInDeveloperLog);
        }
        
        private float MeasureReturnFromAzEl(float az, float el) {
            // Pitching forward by el - 90 points the beam straight up at el 0, level along az at
            // el 90, and close to straight down near el 180.
            Vector3 direction = Quaternion.Euler(el - 90f, az, 0f) * Vector3.forward;
            // Fills the shared lists declared below, which are refilled on each call rather than
            // reallocated.
            _mesh.GetNormals(normals);
            _mesh.GetTriangles(triangles, 0);
            _mesh.GetVertices(verts);
            float total = 0f;
            // Integer division drops any leftover indices that do not make up a full triangle.
            int triangleCount = Mathf.RoundToInt((float)(triangles.Count / 3));
            for (int i = 0; i < triangleCount; i++) {
                Vector3 normal1 = normals[triangles[i * 3]];
                Vector3 normal2 = normals[triangles[i * 3 + 1]];
                Vector3 normal3 = normals[triangles[i * 3 + 2]];
                // The face normal is the normalized sum of the three vertex normals rather than a
                // cross product of the edges.
                Vector3 faceNormal = (normal1 + normal2 + normal3).normalized;
                Vector3 reflected = Vector3.Reflect(direction, faceNormal);
                float missAngle = Vector3.Angle(reflected, -direction);
                Vector3 v = verts[triangles[i * 3]];
                Vector3 v2 = verts[triangles[i * 3 + 1]];
                Vector3 v3 = verts[triangles[i * 3 + 2]];
                float area = AreaOfTriangle(v, v2, v3);
                // Misses under 1 degree count the full area; a 10 degree miss counts area / 100,
                // and a 2 degree miss counts area / 4.
                float weightedArea = area / Mathf.Max(1f, missAngle * missAngle);
                total += weightedArea;
            }
            return total;
        }
        
        /// <summary>
        /// Area = half of |v1v2| * |v1v3| * sin(angle); Mathf.Deg2Rad converts degrees to radians.
        /// </summary>
        private float AreaOfTriangle(Vector3 v1, Vector3 v2, Vector3 v3) {
            float side12 = Vector3.Distance(v1, v2);
            float side13 = Vector3.Distance(v1, v3);
            float angle = Vector3.Angle(v2 - v1, v3 - v1);
            return side12 * side13 * 0.5f * Mathf.Sin(angle * Mathf.Deg2Rad);
        }
        
        private List<Vector3> normals = new List<Vector3>();
        
        private List<int> triangles = new List<int>();
        
        private List<Vector3> verts = new List<Vector3>();
    }
}
