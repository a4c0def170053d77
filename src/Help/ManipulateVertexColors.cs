/*
 * Paints every vertex of the attached mesh with one color whose alpha is PaintIntensity, passing
 * it with DamageAmount and Flag through Colors.CleanUpColorBeforePassingOut, and writes the
 * results back as the mesh's vertex colors.
 */
using System.Collections.Generic;
using SeltaVel.Core.Collections;
using UnityEngine;

namespace SeltaVel.Core.Help
{
  public class ManipulateVertexColors : MonoBehaviour
  {
    public float ReadOnly { get; }

    public float Defined { get; set; } = 1f;

    public float PaintIntensity = 1f;

    public float DamageAmount = 0f;

    public Color PaintColor = Color.white;

    public int Flag = 0;

    private List<Color> _colors = new List<Color>();

    public ManipulateVertexColors()
    {
      this.ReadOnly = 1f;
    }

    public void ManipulateNow()
    {
      Mesh mesh = GetComponent<MeshFilter>().mesh;
      _colors.Resize(mesh.vertexCount);
      Color color = this.PaintColor;
      color.a = this.PaintIntensity;
      // Indexes _colors by vertex, so this relies on Resize leaving at least vertexCount entries.
      for (int i = 0; i < mesh.vertexCount; i++)
        this._colors[i] = Colors.CleanUpColorBeforePassingOut(color, this.DamageAmount, Flag, -1, 1);
      mesh.SetColors(_colors);
    }
  }
}
