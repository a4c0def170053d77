/*
 * Computes per-vertex tangents in the constructor and writes them into the mesh's tangent list.
 * Each triangle's tangent and bitangent directions, derived from its position and UV edges, are
 * summed onto its three vertices. Each sum is then orthonormalized against the vertex normal and
 * given a handedness sign in w.
 */
using System.Collections.Generic;
using SeltaVel.Core.AssetReadWrite.Obj;
using SeltaVel.Core.Collections;
using UnityEngine;

namespace SeltaVel.Core.Unity
{
	public class TangentSolver
	{
		List<Vector3>	_tangentSums = new List<Vector3>();
		List<Vector3> _bitangentSums = new List<Vector3>();
		
		public TangentSolver(ISafeMesh theMesh)
		{
			int vertexCount = theMesh.VertCount;
			
			_tangentSums.Resize(vertexCount, true, Vector3.zero);
			_bitangentSums.Resize(vertexCount, true, Vector3.zero);
			
			for (int triangleCount = theMesh.triangles.Count / 3, t = 0; t < triangleCount; t++)
			{
				int vertIndex1 = theMesh.triangles[t * 3];
				int vertIndex2 = theMesh.triangles[t * 3 + 1];
				int vertIndex3 = theMesh.triangles[t * 3 + 2];
				
				Vector3 v1 = theMesh.vertices[vertIndex1];
				Vector3 v2 = theMesh.vertices[vertIndex2];
				Vector3 v3 = theMesh.vertices[vertIndex3];
				
				Vector2 w1 = theMesh.uv[vertIndex1];
				Vector2 w2 = theMesh.uv[vertIndex2];
				Vector2 w3 = theMesh.uv[vertIndex3];
				
				float x1 = v2.x - v1.x;
				float x2 = v3.x - v1.x;
				float y1 = v2.y - v1.y;
				float y2 = v3.y - v1.y;
				float z1 = v2.z - v1.z;
				float z2 = v3.z - v1.z;
				
				float s1 = w2.x - w1.x;
				float s2 = w3.x - w1.x;
				float t1 = w2.y - w1.y;
				float t2 = w3.y - w1.y;
				
				// If the triangle's UV area is zero the divisor is zero, and float division yields
				// an infinite r rather than an exception.
				float r = 1f / (s1 * t2 - s2 * t1);
				
				// Example: UVs (0,0), (1,0), (0,1) give s1=1, t1=0, s2=0, t2=1 and r=1, so sDir is
				// the edge v2-v1 and tDir the edge v3-v1.
				Vector3 sDir = new Vector3((t2 * x1 - t1 * x2) * r, (t2 * y1 - t1 * y2) * r, (t2 * z1 - t1 * z2) * r);
				Vector3 tDir = new Vector3((s1 * x2 - s2 * x1) * r, (s1 * y2 - s2 * y1) * r, (s1 * z2 - s2 * z1) * r);
				
				_tangentSums[vertIndex1] += sDir;
				_tangentSums[vertIndex2] += sDir;
				_tangentSums[vertIndex3] += sDir;
				_bitangentSums[vertIndex1] += tDir;
				_bitangentSums[vertIndex2] += tDir;
				_bitangentSums[vertIndex3] += tDir;
			}
			
			theMesh.tangents.Resize(vertexCount, false, Vector4.zero);
			
			for (int i = 0; i < vertexCount; i++)
			{
				Vector3 normal = theMesh.normals[i];
				Vector3 tangent = _tangentSums[i];
				// Makes the normal unit length and the tangent unit length and perpendicular to
				// it.
				Vector3.OrthoNormalize(ref normal, ref tangent);
				
				// w is 1 when normal cross tangent points the same way as the summed bitangent,
				// else -1.
				theMesh.tangents[i] = new Vector4(tangent.x, tangent.y, tangent.z, Vector3.Dot(Vector3.Cross(normal, tangent), _bitangentSums[i]) >= 0f ? 1f : -1f);
			}
		}
	}
}
