/*
 * Splits a list into clusters by single linkage: an object joins a cluster when its squared
 * distance to any member is below that pair's fnSqrDistance. The constructor does all the work,
 * emptying the list passed in and handing each finished cluster to the callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SeltaVel.Core.Widgets
{
    public class Clusterer<T>
    {
        public Clusterer(List<T> objects, Func<T, Vector3> fnGetPosition, Func<T, T, float> fnSqrDistance, Action<List<T>> fnToCallWhenClusterFormed)
        {
            while (objects.Count > 0)
            {
                var v            = fnGetPosition(objects[0]);
                // Seeds the cluster from the first remaining object, with a strict less-than test.
                var clusterAsItForms = objects.Where(t => (fnGetPosition(t) - v).sqrMagnitude < fnSqrDistance(objects[0], t)).ToList();
                objects.RemoveAll(t => clusterAsItForms.Contains(t));

                var count = clusterAsItForms.Count;

                // Passes over all members repeat until one adds nothing; points at x 0, 2 and 4
                // with threshold 9 take 2 when seeding, 4 on the first pass, then stop.
                while (true)
                {
                    var thingsToAdd = new List<T>();
                    foreach (var cluster in clusterAsItForms)
                    {
                        var count2 = objects.Count;
                        v = fnGetPosition(cluster);

                        for (int i = 0; i < count2; i++)
                        {
                            if ((fnGetPosition(objects[i]) - v).sqrMagnitude <
                                fnSqrDistance(cluster, objects[i]))
                            {
                                thingsToAdd.Add(objects[i]);
                                // Stepping i and count2 back keeps the index on the element that
                                // shifted into the removed slot.
                                objects.RemoveAt(i);
                                i--;
                                count2--;
                            }
                        }
                    }

                    clusterAsItForms.AddRange(thingsToAdd);
                    var count3 = clusterAsItForms.Count;

                    if (count == count3)
                    {
                        fnToCallWhenClusterFormed(clusterAsItForms);

                        break;
                    }

                    count = count3;
                }
            }
        }
    }
}
