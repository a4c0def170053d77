/*
 * Static helpers used across the game: per-thread random numbers, main-thread and debug-build
 * checks, teardown of collections, Unity transform and texture helpers, coordinate formatting, an
 * integer id packing, and turning analogue input into button-like steps. The static constructor
 * fills the six axis directions and the fleet prefix table. It also records the thread it runs on
 * as the main thread, so Aux must first be touched from that thread for IsMainThread to be
 * correct. Each thread has its own Random, so SetSeed affects only the calling thread.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using SeltaVel.Core.Constants;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = System.Random;

namespace SeltaVel.Core.Help
{
    public static class Aux
    {
        /// <summary>
        /// System.Random is not thread-safe, so each thread lazily gets its own instance.
        /// </summary>
        private static readonly ThreadLocal<Random> _rnd = new ThreadLocal<Random>(() => new Random());

        private static Thread _mainThread;

        public static Random Rnd
        {
            get { return _rnd.Value; }
        }
        public static void SetSeed(int seed)
        {
            // Replaces only the calling thread's generator. Other threads keep their own
            // sequences.
            _rnd.Value = new Random(seed);
        }
        /// <summary>
        /// A copied component id, used for copy pasting resolvers and things
        /// </summary>
        public static ComponentId CopiedGuid = null;

        public static Guid CopiedGuid_Guid = Guid.Empty;

        /// <summary>
        /// Unit steps to the six face neighbours of a grid cell.
        /// </summary>
        public static Vector3i[] SixDirections;

        static Aux()
        {
            SixDirections = new[]
            {
                Vector3i.forward,
                Vector3i.back,
                Vector3i.left,
                Vector3i.right,
                Vector3i.up,
                Vector3i.down

            };

            fleetPrefix = new[] {"1st", "2nd", "3rd", "4th", "5th", "6th", "7th", "8th", "9th", "10th", "11th", "12th", "13th", "14th", "15th", "16th", "17th", "18th", "19th", "20th", "21st", "22nd"};

            _mainThread = Thread.CurrentThread;
        }

        public static float RandomRange(float min, float max)
        {
            return Rnd.NextFloat(min, max);
        }

        public static double RandomRange(double min, double max)
        {
            return Rnd.NextDouble(min, max);
        }

        public static int RandomFromWeights(IEnumerable<float> weights)
        {
            return Rnd.RandomFromWeights(weights);
        }

        public static int RandomFromWeights(List<float> weights)
        {
            return Rnd.RandomFromWeights(weights);
        }

        public static bool IsMainThread
        {
            get
            { return Thread.CurrentThread == _mainThread;}
        }

        /// <summary>
        /// Cached after the first call. Outside the game, IsDebugBuild always reports true.
        /// </summary>
        private static bool? _debugBuild = null;
        public static bool IsDebugBuild()
        {
            if (!_debugBuild.HasValue)
            {
                if (Get.IsInGame)
                    _debugBuild = UnityOnly();
                else
                    _debugBuild = true;
            }

            return _debugBuild.Value;
        }

        /// <summary>
        /// Reached only when Get.IsInGame is true.
        /// </summary>
        private static bool UnityOnly()
        {
            return UnityEngine.Debug.isDebugBuild;
        }


        /// <summary>
        /// Counts the true values. For example, (true, false, true) gives 2.
        /// </summary>
        public static int BoolCounter(params bool[] bools)
        {
            int num = 0;
            for (var index = 0; index < bools.Length; index++)
            {
                if (bools[index])
                    num++;
            }

            return num;
        }

        /// <summary>
        /// Returns null so a caller can write list = Aux.DestroyList(list). TrimExcess also
        /// releases the list's capacity.
        /// </summary>
        public static List<T> DestroyList<T>(List<T> list)
        {
            list.Clear();
            list.TrimExcess();

            return null;
        }

        public static ConcurrentBag<T> DestroyConcurrentBag<T>(ConcurrentBag<T> bag) where T : ICleanUp
        {
            // Each taken item is cleaned up. A failed TryTake just loops to try again until the
            // bag is empty.
            while (!bag.IsEmpty)
            {
                if (bag.TryTake(out var item))
                {
                    item.CleanUp();
                }
            }

            return null;
        }

        /// <summary>
        /// Drains the queue in order, cleaning up each item, and returns null for assignment back
        /// to the caller's field.
        /// </summary>
        public static ConcurrentBag<T> DestroyConcurrentQueue<T>(ConcurrentQueue<T> bag) where T : ICleanUp
        {
            while (!bag.IsEmpty)
            {
                if (bag.TryDequeue(out var item))
                {
                    item.CleanUp();
                }
            }

            return null;
        }

        public static void CallGc()
        {
            GC.Collect();
            // Blocks until a full collection has run and pending finalizers have finished.
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Copies through a Unity TextEditor selection. Any exception is swallowed, so a failure
        /// goes unnoticed.
        /// </summary>
        public static void CopyToClipboard(string text)
		{
			try
			{
				var t = new TextEditor();
				t.text = text;
				t.SelectAll();
				t.Copy();
			}
			catch
			{ }
		}

        /// <summary>
        /// Returns default(T) for an empty list. Random.Next excludes its upper bound, so every
        /// index from 0 to Count - 1 can be picked.
        /// </summary>
        public static T GetRandomFromList<T>(List<T> list)
        {
            if (list.Count == 0)
            { 
                return default(T);
            }

            return list[Rnd.Next(0, list.Count)];
        }
        
        public static T GetRandomFromArray<T>(T[] list)
        {
            if (list.Length == 0)
            { 
                return default(T);
            }

            return list[Rnd.Next(0, list.Length)];
        }


        /// <summary>
        /// Returns null if the file does not exist. The 2x2 size is only a starting size, because
        /// LoadImage resizes the texture to the image.
        /// </summary>
        public static Texture2D LoadJpg(string filePath)
        {
            Texture2D texture = null;

            if (File.Exists(filePath))
            {
                var fileData = File.ReadAllBytes(filePath);
                texture = new Texture2D(2, 2);
                texture.LoadImage(fileData); //..this will auto-resize the texture dimensions.
            }

            return texture;
        }

		public static int GenId(Vector3i LP, int index)
		{
			return GenId(LP.x, LP.y, LP.z, index);
		}

		/// <summary>
		/// Shifts each coordinate by 500, then packs the values in decimal steps: index + 10x +
		/// 10,000y + 10,000,000z, using the shifted values. Example: (1, 2, -500) with index 3
		/// gives x 501, y 502, z 0, so the result is 3 + 5,010 + 5,020,000 = 5,025,013.
		/// </summary>
		public static int GenId(int x, int y, int z, int index)
		{
			var i = 500;
			x = x + i;
			y = y + i;
			z = z + i;
			var ID = index + (x * 10) + (y * i * 2 * 10) + (z * i * 2 * i * 2 * 10);

			return ID;
		}

		/// <summary>
		/// Scales f by 100, passes it to Rounding.R0 and appends a percent sign.
		/// </summary>
		public static string AsPercentage(float f)
        {
            return Rounding.R0(f*100) + ("%");
        }

        /// <summary>
        /// Creates a new transform with exactly the same position as the old.
        /// </summary>
        public static Transform CreateChildTransform(string name, Transform parent)
        {
            var T = new GameObject().transform;
            T.position = parent.position;
            T.rotation = parent.rotation;
            T.name = name;
            T.parent = parent;
            return T;
        }


		public static int MakeOddIncrease(int i)
		{
			// Even numbers go up by one. For example, 4 becomes 5, and 7 stays 7.
			return ((i % 2) == 0) ? i + 1 : i;
		}

        public static string EulerAnglesToString(Vector3 v)
        {
            // Each angle is first wrapped to the -180 to 180 range.
            v.x = Angles.FixRot180To180(v.x);
            v.y = Angles.FixRot180To180(v.y);
            v.z = Angles.FixRot180To180(v.z);

            // Printed as y, then negated x, then z.
            return string.Format("{0}, {1}, {2}",
                Rounding.R0(v.y),
                Rounding.R0(-v.x),
                Rounding.R0(v.z));
        }

        public static void HideInEditor(Transform T)
        {
            T.hideFlags = HideFlags.HideInHierarchy | HideFlags.HideInInspector | HideFlags.NotEditable;
        }

        /// <summary>
        /// Transform.Find with a plain name looks only at direct children. An existing child is
        /// returned unchanged, and only a new one is placed at zero local position and rotation.
        /// </summary>
        public static GameObject CreateChildTransformIfItDoesntExist(Transform parent, string name)
        {
            var t = parent.Find(name);

            if (!t)
            {
                t = new GameObject().transform;
                t.name = name;
                t.parent = parent;
                t.localPosition = Vector3.zero;
                t.localRotation = Quaternion.identity;
            }

            return t.gameObject;
        }

		/// <summary>
		/// Unlike the other CreateChildTransform, this sets the local pose after parenting, so the
		/// child sits at the parent's origin.
		/// </summary>
		public static Transform CreateChildTransform(Transform parent, string name)
		{
			var T = new GameObject().transform;
			T.name = name;
			T.parent = parent;
			T.localPosition = Vector3.zero;
			T.localRotation = Quaternion.identity;

			return T;
        }

        
        /// <summary>
        /// An existing child of that name is reused without checking that it is the requested
        /// primitive type.
        /// </summary>
        public static GameObject CreateChildPrimative(Transform parent, string name, PrimitiveType type)
        {
            var T = parent.Find(name);

            if (!T)
            {
                T = GameObject.CreatePrimitive(type).transform;
                T.name = name;
                T.parent = parent;
                T.localPosition = Vector3.zero;
                T.localRotation = Quaternion.identity;
            }

            return T.gameObject;
        }


        public static string Vector2iToCoordsString(Vector2i v)
        {   
            return "[" + v.x + "," + v.y + "]";
        }

        public static string Vector3iToCoordsString(Vector3i v)
		{
			return "(" + v.x + "," + v.y + "," + v.z + ")";
		}

		public static string Vector3ToCoordsString(Vector3 v)
		{
			return "(" + Rounding.R1(v.x) + "," + Rounding.R1(v.y) + "," + Rounding.R1(v.z) + ")";
		}

		/// <summary>
		/// Works per axis. The output starts as the change from past to present and is clipped so
		/// it never points against present's sign. It is zero when present is zero and forced to
		/// plus or minus 1 when present is at plus or minus 1. It becomes a full step when present
		/// has held steady after moving away from historic. Examples: historic 0.2, past 0.5,
		/// present 0.5 gives 1; past 0.4, present 0.7 gives 0.3; past 0.6, present 0.3 gives 0.
		/// </summary>
		public static Vector3 AnalogueToButton(Vector3 present, Vector3 past, Vector3 historic)
		{
			var output = present - past;

			if (present.x > 0)
			{
				output.x = Mathf.Max(output.x, 0);
			}

			if (present.x < 0)
			{
				output.x = Mathf.Min(output.x, 0);
			}

			if (present.y > 0)
			{
				output.y = Mathf.Max(output.y, 0);
			}

			if (present.y < 0)
			{
				output.y = Mathf.Min(output.y, 0);
			}

			if (present.z > 0)
			{
				output.z = Mathf.Max(output.z, 0);
			}

			if (present.z < 0)
			{
				output.z = Mathf.Min(output.z, 0);
			}

			if (present.x == 0)
			{
				output.x = 0;
			}

			if (present.y == 0)
			{
				output.y = 0;
			}

			if (present.z == 0)
			{
				output.z = 0;
			}


			if (present.x == 1)
			{
				output.x = 1;
			}

			if (present.x == -1)
			{
				output.x = -1;
			}

			if (present.y == 1)
			{
				output.y = 1;
			}

			if (present.y == -1)
			{
				output.y = -1;
			}

			if (present.z == 1)
			{
				output.z = 1;
			}

			if (present.z == -1)
			{
				output.z = -1;
			}


			// Held input: when present equals past and historic was nearer the negative side, the
			// axis reports a full step in present's direction. The negative branch mirrors this.
			if (present.x != 0)
			{
				if (present.x > 0)
				{
					if (present.x == past.x)
					{
						if (historic.x < present.x)
							output.x = 1;

					}
				}
				else if (present.x < 0)
				{
					if (present.x == past.x)
					{
						if (historic.x > present.x)
							output.x = -1;

					}

				}
			}

			if (present.y != 0)
			{
				if (present.y > 0)
				{
					if (present.y == past.y)
					{
						if (historic.y < present.y)
							output.y = 1;

					}
				}
				else if (present.y < 0)
				{
					if (present.y == past.y)
					{
						if (historic.y > present.y)
							output.y = -1;

					}

				}
			}

			if (present.z != 0)
			{
				if (present.z > 0)
				{
					if (present.z == past.z)
					{
						if (historic.z < present.z)
							output.z = 1;

					}
				}
				else if (present.z < 0)
				{
					if (present.z == past.z)
					{
						if (historic.z > present.z)
							output.z = -1;

					}

				}
			}

			return output;
        }


        /// <summary>
        /// Ordinals from "1st" to "22nd", filled by the static constructor.
        /// </summary>
        public static string[] fleetPrefix;
        public static string GetFleetPrefix()
        {
            // Random.Next excludes its upper bound, so this draws from 1 to 21.
            return GetFleetPrefix(Rnd.Next(1, 22));
        }

        public static string GetFleetPrefix(int i)
        {
            // Out-of-range values are clamped, so 0 gives "1st" and 30 gives "22nd".
            i = Mathf.Clamp(i, 1, 22);
            return fleetPrefix[i - 1];
        }
        

        public static string LimitLength(string str, int length)
        {
            // Cuts to the first length characters. A null string throws on Length, and a negative
            // length throws from Substring.
            if (str.Length > length)
            {
                str = str.Substring(0, length);
            }

            return str;
        }

        public static float NanToNewValue(float n, float newVal)
        {
            if (float.IsNaN(n))
                n = newVal;

            return n;
        }

        /// <summary>
        /// Depth-first search, case-insensitive, that checks a node before its children and returns
        /// the first match, or null.
        /// </summary>
        public static Transform SearchInHierarchy(Transform TParent, string name)
        {
            if (string.Equals(TParent.name, name, StringComparison.InvariantCultureIgnoreCase))
            {
                return TParent;
            }


            foreach (Transform child in TParent)
            {
                var check = SearchInHierarchy(child, name);
                if (check != null)
                {
                    return check;
                }
            }
            return null;
        }

        public static void StandVerticalInsideTransform(Transform child, Transform parent)
        {
            // Keeps only the rotation around the local y axis. The parent argument is not read.
            var euler = child.localRotation.eulerAngles;
            euler.x = 0;
            euler.z = 0;
            child.localRotation = Quaternion.Euler(euler);
        }

		public static void DoInHierarchy(Transform T, Action<Transform> fnToPerform)
		{
			// Runs the action on T first, then on every descendant in depth-first order.
			fnToPerform.Invoke(T);
			foreach (Transform child in T)
			{
				DoInHierarchy(child, fnToPerform);
			}
		}
    }
}
