/*
 * Collects small helpers: a change-tracking base class, and extension methods for enumerators,
 * Unity GameObjects, Transforms and AudioSources, plus arg-max and arg-min searches. The Ensure*
 * methods share a get-or-create pattern: they look the thing up, create it only when the lookup
 * finds nothing, and return it. The EnsureChild variants also reset the local pose of what they
 * return. The static helpers share no state, and DirtyType keeps one flag per instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SeltaVel.Core.CSharp
{
    /// <summary>
    /// Tracks whether any field changed since the last check. Subclasses route their setters
    /// through SetField, and a consumer polls UseDirty.
    /// </summary>
    public class DirtyType
    {
        public bool IsDirty { get; set; }

        protected void SetField<T>(ref T field, T value)
        {
            // The flag is raised only when the value differs under EqualityComparer<T>.Default, so
            // assigning the current value again leaves IsDirty untouched.
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// Reads and clears the flag in one call. The first call after a change returns true and
        /// later calls return false, so with several pollers only the first one sees each change.
        /// </summary>
        public bool UseDirty()
        {
            if (IsDirty)
            {
                IsDirty = false;
                return true;
            }

            return false;
        }
    }

    public static class ExtensionMethods
    {

        /// <summary>
        /// Yields each value the first time it appears, by the HashSet's default equality, so 1, 2,
        /// 1, 3 gives 1, 2, 3. It advances the given enumerator as it goes, so that enumerator is
        /// spent afterwards.
        /// </summary>
        public static IEnumerator<T> Unique<T>(this IEnumerator<T> enumerator)
        {
            var seenElements = new HashSet<T>();

            while (enumerator.MoveNext())
            {
                var current = enumerator.Current;
                if (seenElements.Add(current))
                {
                    yield return current;
                }
            }
        }

        public static T GetInterface<T>(this GameObject inObj)
            where T : class
        {
            // Scans every component and returns the first one assignable to T, so T may be an
            // interface. Returns null when none matches.
            return inObj.GetComponents<Component>().OfType<T>().FirstOrDefault();
        }

        public static Vector3 Round(this Vector3 inObj)
        {
            // Rounds each axis on its own, e.g. (1.4, 2.6, -3.7) becomes (1, 3, -4).
            return new Vector3(Mathf.Round(inObj.x), Mathf.Round(inObj.y), Mathf.Round(inObj.z));
        }

        public static void DestroyChildren(this Transform T)
        {
            // Children are gathered into this list first and destroyed afterwards, so the
            // transform's child collection doesn't change while the foreach walks it.
            List<GameObject> destroyObjs = new List<GameObject>();

            if (T != null && T.childCount > 0)
            {
                foreach (Transform child in T)
                {
                    destroyObjs.Add(child.gameObject);
                }

                // DestroyImmediate removes each object at once, so the children are gone when this
                // method returns; deeper descendants go with their parents.
                destroyObjs.ForEach(child => UnityEngine.Object.DestroyImmediate(child));
            }
        }

        public static void SetRotationWithoutRoll(this Transform T)
        {
            // Keeps pitch and yaw and rebuilds the rotation with zero roll, e.g. Euler (10, 90,
            // 30) becomes (10, 90, 0).
            float pitch = T.rotation.eulerAngles.x;
            float yaw = T.rotation.eulerAngles.y;

            T.rotation = Quaternion.Euler(pitch, yaw, 0f); //Make the thing upright
        }
        public static void SetRotationYawOnly(this Transform T)
        {
            // Also drops pitch, leaving only the heading, e.g. (10, 90, 30) becomes (0, 90, 0).
            float yaw = T.rotation.eulerAngles.y;
            T.rotation = Quaternion.Euler(0, yaw, 0f);
        }

        /// <summary>
        /// Removes text appended by unity when clone'ing an object.
        /// e.g. (clone) or (clone 1), etc.
        /// </summary>
        public static void RemoveCloneFromName(this Transform T)
        {
            // Cuts at the last "(", so "Enemy(Clone)" becomes "Enemy". A name with no "(" (-1) or
            // starting with one (0) is left as it is, and a space before the bracket stays, so
            // "Cube (1)" becomes "Cube ".
            int i = T.name.LastIndexOf("(");
            if (i < 1)
                return;
            string trimmedName = T.name.Substring(0, i);
            T.name = trimmedName;
        }
        
        public static void Each<T>(this IEnumerable<T> ie, Action<T, int> action)
        {
            var i = 0;
            foreach (var e in ie) action(e, i++);
        }

        /// <summary>
        /// At each level, the direct children are checked for every name first. The search then
        /// recurses depth-first through each child, so a deep match under an earlier child wins
        /// over a shallower one under a later child. Returns null when nothing matches.
        /// </summary>
        public static Transform FindInHierarchy(this Transform T, params string[] names)
        {
            Transform hit = null;

            //Iterate this level first
            for (int i = 0; i < names.Length; i++)
            {
                // Transform.Find also accepts a slash-separated path such as "Arm/Hand".
                hit = T.Find(names[i]);
                if (hit)
                {
                    break;
                }
            }

            if (hit != null)
                return hit;

            //else recurse through child levels
            foreach (var childObj in T)
            {
                // The Transform enumerator yields children typed as object, hence the cast.
                var child = childObj as Transform;
                hit = child.FindInHierarchy(names);
                if (hit != null)
                {
                    return hit;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the T that GetComponent finds, or adds a new one when there is none.
        /// </summary>
        public static T EnsureComponent<T>(this GameObject thisObj) where T : Component
        {
            T component = thisObj.GetComponent<T>();

            if (component == null)
            {
                component = thisObj.AddComponent<T>();
            }

            return component;
        }

        public static GameObject EnsureFind(this GameObject thisObj, string name)
        {
            // GameObject.Find searches active scene objects by name. When none is found, a new
            // root-level object with that name is created and returned.
            GameObject found = GameObject.Find(name);

            if (found == null)
            {
                found = new GameObject(name);
            }
            return found;
        }

        public static void PlayLooped(this AudioSource thisObj, AudioClip clip)
        {
            thisObj.loop = true;
            thisObj.clip = clip;
            thisObj.Play();
        }

        /// <summary>
        /// Starts the clip at fromSeconds and ends it after (toSeconds - fromSeconds) seconds, e.g.
        /// 2 to 5 plays 3 seconds. The loop flag is left as it was.
        /// </summary>
        public static void PlayFromTill(this AudioSource thisObj, AudioClip clip, float fromSeconds, float toSeconds)
        {
            thisObj.clip = clip;
            thisObj.time = fromSeconds;
            thisObj.Play();
            // SetScheduledEndTime takes an absolute DSP time, hence the duration is added to the
            // current AudioSettings.dspTime.
            thisObj.SetScheduledEndTime(AudioSettings.dspTime + (toSeconds - fromSeconds));
        }

        /// <summary>
        /// Returns the named direct child, creating it under thisObj when missing. Either way its
        /// local position and rotation are reset, so an existing child is moved to the parent's
        /// origin.
        /// </summary>
        public static GameObject EnsureChild(this GameObject thisObj, string name)
        {
            Transform childTransform = thisObj.transform.Find(name);
            if (childTransform == null)
            {
                GameObject returnChild = new GameObject(name);

                // The parent is set before the local pose, so the zero values are relative to
                // thisObj rather than to world space.
                returnChild.transform.parent = thisObj.transform;
                returnChild.transform.localPosition = Vector3.zero;
                returnChild.transform.localRotation = Quaternion.identity;

                return returnChild;
            }
            else
            {
                childTransform.localPosition = Vector3.zero;
                childTransform.localRotation = Quaternion.identity;
                return childTransform.gameObject;
            }
        }

        /// <summary>
        /// The same get-or-create as EnsureChild, but it also guarantees a T. A new child always
        /// gets a fresh T, and an existing child gets one only when it has none.
        /// </summary>
        public static T EnsureChildWithComponent<T>(this GameObject thisObj, string name) where T: Component
        {
            Transform childTransform = thisObj.transform.Find(name);
            if (childTransform == null)
            {
                GameObject returnChild = new GameObject(name);

                returnChild.transform.parent = thisObj.transform;
                returnChild.transform.localPosition = Vector3.zero;
                returnChild.transform.localRotation = Quaternion.identity;

                return returnChild.AddComponent<T>();
            }
            else
            {
                childTransform.localPosition = Vector3.zero;
                childTransform.localRotation = Quaternion.identity;
                if (childTransform.gameObject.GetComponent<T>() == null)
                {
                    return childTransform.gameObject.AddComponent<T>();
                }
                else
                {
                    return childTransform.gameObject.GetComponent<T>();
                }
            }
        }

        /// <summary>
        /// Reparents thisObj under the object found by name and snaps it to that object's origin.
        /// If no object has that name, it returns false and leaves thisObj untouched.
        /// </summary>
        public static bool ParentToThisPlace(this GameObject thisObj, string parentName)
        {
            var parentObj = GameObject.Find(parentName);
            if (parentObj == null)
            {
                return false;
            }

            thisObj.transform.parent = parentObj.transform;
            thisObj.transform.localRotation = Quaternion.identity;
            thisObj.transform.localPosition = Vector3.zero;

            return true;
        }

        /// <summary>
        /// Keeps the first element with the highest selector value, so ties go to the earlier
        /// element. An empty source, or one whose values are all NegativeInfinity or NaN, returns
        /// default(TSource).
        /// </summary>
        public static TSource ArgMax<TSource>(this IEnumerable<TSource> source, Func<TSource, double> selector)
        {
            double maxValue = double.NegativeInfinity;
            TSource maxElement = default(TSource);

            foreach (TSource elem in source)
            {
                double cValue = selector(elem);
                if (cValue > maxValue)
                {
                    maxValue = cValue;
                    maxElement = elem;
                }
            }

            return maxElement;
        }

        /// <summary>
        /// Index of the first largest value, e.g. [3, 7, 7] gives 1. It returns -1 for an empty
        /// list or for values that are all NegativeInfinity or NaN.
        /// </summary>
        public static int ArgMax(this List<float> source)
        {
            float maxValue = float.NegativeInfinity;
            int iMaxElement = -1;

            for (var i = 0; i < source.Count; i++)
            {
                float cValue = source[i];
                if (cValue > maxValue)
                {
                    maxValue = cValue;
                    iMaxElement = i;
                }
            }

            return iMaxElement;
        }

        /// <summary>
        /// Keeps the first element with the smallest value; an empty source, or values that are all
        /// PositiveInfinity or NaN, gives default(TSource).
        /// </summary>
        public static TSource ArgMin<TSource>(this IEnumerable<TSource> source, Func<TSource, double> selector)
        {
            double minValue = double.PositiveInfinity;
            TSource minElement = default(TSource);

            foreach (TSource elem in source)
            {
                double cValue = selector(elem);
                if (cValue < minValue)
                {
                    minValue = cValue;
                    minElement = elem;
                }
            }

            return minElement;
        }

    }
}
