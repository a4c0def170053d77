/*
 * Moves a group of poses as one to a new order pose. Add stores each original pose together with
 * its DeepCopy while summing the positions and the facing vectors. DoTransform rewrites only the
 * copies, so the group's centroid lands on the order point and each member keeps its offset,
 * turned by the change in facing. Reset must be called before building a new group, because the
 * sums only grow.
 */
using System.Collections.Generic;
using SeltaVel.Core.Help;
using UnityEngine;

namespace SeltaVel.Core.Drawing
{
  public class GroupOrderTransformations
  {
    private Vector3 _totalStartingPosition;
    private Vector3 _totalForwardsDirection;
    public List<IPositionAndRotation> PRsIn = new List<IPositionAndRotation>();
    public List<IPositionAndRotation> PRsOut = new List<IPositionAndRotation>();

    public int Count => this.PRsIn.Count;

    /// <summary>
    /// Centroid of the added positions; zero for an empty group.
    /// </summary>
    public Vector3 StartCOM => this.Count <= 0 ? Vector3.zero : this._totalStartingPosition / (float) this.Count;

    /// <summary>
    /// Facing of the group: the normalized sum of every member's forward vector.
    /// </summary>
    public Quaternion StartRotation => this.Count <= 0 ? Quaternion.identity : Quaternion.LookRotation(this._totalForwardsDirection.normalized, Vector3.up);

    public void Reset()
    {
      this.PRsIn.Clear();
      this.PRsOut.Clear();
      this._totalStartingPosition = Vector3.zero;
      this._totalForwardsDirection = Vector3.zero;
    }

    public void Add(IPositionAndRotation newPR)
    {
      this.PRsIn.Add(newPR);
      this.PRsOut.Add(newPR.DeepCopy());
      this._totalStartingPosition += newPR.Position;
      this._totalForwardsDirection += newPR.Rotation * Vector3.forward;
    }

    public void DoTransform(Vector3 orderP, Quaternion orderR)
    {
      Vector3 startCom = this.StartCOM;
      Quaternion startRotation = this.StartRotation;
      Quaternion turn = Quaternion.Inverse(startRotation) * orderR;
      for (int index = 0; index < this.Count; ++index)
      {
        // Example: members at (0,0,0) and (10,0,0), both facing +z and ordered to (100,0,100) with
        // identity rotation, end at (95,0,100) and (105,0,100).
        Vector3 offset = this.PRsIn[index].Position - startCom;
        this.PRsOut[index].Position = orderP + turn * offset;
        this.PRsOut[index].Rotation = orderR;
      }
    }
  }
}
