using System;
using System.Collections.Generic;
using SeltaVel.Core.Types;

namespace SeltaVel.Core.Help
{
  /// <summary>
  /// Takes a an unordered set of objects and sorts them into clusters that are some distance away.
  /// If the distance between A and B is 10 and the distance between B and C is 10, the A and C assumed to in the same cluster
  /// Once a cluster is formed ("FormCluster" is called on an object in this cluster) it is removed from the list.
  /// If objects is an empty list then the object returns immediately. If an object is in a cluster of its own then FormCluster
  /// will be called on it immediately.
  /// The order of execution of the FormCluster events is not guaranteed.
  /// </summary>
  public static class Clusterer
  {
    /// <summary>Takes a some objects and forms them all into clusters</summary>
    public static void ClusterThese<T>(
      List<T> objects,
      Action<List<T>> fnToCallWhenClusterFormed)
      where T : Clusterer.IClusterable<T>
    {
      Clusterer.ClusterThese<T>(objects, fnToCallWhenClusterFormed, new List<T>());
    }

    /// <summary>
    /// This empties objects. buffer is cleared for every cluster, so the list passed to the
    /// callback only holds during that call, and a callback must copy it to keep it. objects and
    /// buffer must be different lists.
    /// </summary>
    public static void ClusterThese<T>(
      List<T> objects,
      Action<List<T>> fnToCallWhenClusterFormed,
      List<T> buffer)
      where T : Clusterer.IClusterable<T>
    {
      while (objects.Count > 0)
      {
        buffer.Clear();
        // Seed each cluster with the last object, so the removal shifts nothing.
        buffer.Add(objects[objects.Count - 1]);
        objects.RemoveAt(objects.Count - 1);
        // buffer grows while it is scanned, so newly added members are also checked against the
        // remaining objects. This makes the linking transitive.
        for (int index = 0; index < buffer.Count; ++index)
        {
          T member = buffer[index];
          Vector3d clusteringPosition = member.ClusteringPosition;
          // Going backwards means RemoveAt does not shift the candidates still to visit.
          for (int candidateIndex = objects.Count - 1; candidateIndex >= 0; --candidateIndex)
          {
            T candidate = objects[candidateIndex];
            // Strictly less than, so a pair exactly at the cluster distance is not linked. The
            // distance comes from sqrMagnitudeNoY.
            if ((double) Vectors.sqrMagnitudeNoY(candidate.ClusteringPosition - clusteringPosition) <
                (double) member.GetSquareClusterDistance(candidate))
            {
              buffer.Add(candidate);
              objects.RemoveAt(candidateIndex);
            }
          }
        }

        fnToCallWhenClusterFormed(buffer);
      }
    }

    /// <summary>
    /// The objects being clustered into groups must inherit this interface.
    /// </summary>
    public interface IClusterable<in T> where T : Clusterer.IClusterable<T>
    {
      /// <summary>
      /// Used by the clusterer to determine where the object is that is being clustered.
      /// </summary>
      Vector3d ClusteringPosition { get; }

      /// <summary>
      /// The square of the cluster distance between this object and another.
      /// This function must be commutative: a.SquareDistance(b) == b.SquareDistance(a)
      /// </summary>
      double GetSquareClusterDistance(T other);
    }
  }
}
