/*
 * Specialised Var types that reshape values in their Us setters before handing them to Var<T>:
 * clamping to ranges, wrapping angles, trimming strings to a UTF-8 byte budget, cleaning file
 * names, refusing changes to locked IDs, and keeping a pair of bounds ordered. VarDictionary and
 * VarList edit their collection in place, which the Us setter never sees, so they call
 * ChangeDetected and ValueJustSet themselves. Because each rule lives in a setter, values stored
 * through SyncedChange, AlterDefault or the constructor skip it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	public static class CoreEnumExt
	{
		/// <summary>
		/// True if any bit in flags is also set in value.
		/// </summary>
		public static bool HasAFlagNoGarbage(this NoLimitMode value, NoLimitMode flags)
		{
			return (value & flags) != NoLimitMode.None;
		}
	}
	
	/// <summary>
	/// For example, 1.3 is stored as 1 and -0.2 as 0.
	/// </summary>
	public class Var01 : Var<float>
	{
		public Var01(float initial) : base(initial) { }

		public override float Us
		{
			get
			{
				return base.Us;
			}
			set
			{
				base.Us = Clamping.Clamp(value, 0f, 1f);
			}
		}
	}	
		
	public class VarBool : Var<bool>
	{
		public VarBool(bool initial) : base(initial) { }

		/// <summary>
		/// Goes through the Us setter, so Locked is respected and the change callbacks run.
		/// </summary>
		public void Toggle()
		{
			Us = !Us;
		}
	}
	
	/// <summary>
	/// Each setter copies the Color struct, changes one channel and assigns the whole value back;
	/// changing a channel on Us directly would only alter a returned copy.
	/// </summary>
	public class VarColor : Var<UnityEngine.Color>
	{
		public VarColor(UnityEngine.Color initial) : base(initial) { }

		public void SetRed(float r)
		{
			UnityEngine.Color c0 = Us;
			c0.r = r;
			Us = c0;
		}
		
		public void SetBlue(float b)
		{
			UnityEngine.Color c0 = Us;
			c0.b = b;
			Us = c0;
		}
		
		public void SetGreen(float g)
		{
			UnityEngine.Color c0 = Us;
			c0.g = g;
			Us = c0;
		}
		
		public void SetAlpha(float a)
		{
			UnityEngine.Color c0 = Us;
			c0.a = a;
			Us = c0;
		}

	}	
	
	/// <summary>
	/// Passing null as the old value means ComponentId is a reference type here, so Name and Guid
	/// edit the held object in place and report the change themselves. These setters do not check
	/// Locked.
	/// </summary>
	public class VarComponentId : Var<ComponentId>
	{
		public VarComponentId(ComponentId initial) : base(initial) { }
		
		public string Name
		{
			get
			{
				return Us.Name;
			}
			set
			{
				if (Us.Name != value)
				{
					Us.Name = value;
					ChangeDetected(ChangeResponseType.All, null, ChangeFunctionCallType.VariableUpdate);
				}
				ValueJustSet(ChangeFunctionCallType.VariableUpdate);
			}
		}

		public Guid Guid
		{
			get
			{
				return Us.Guid;
			}
			set
			{
				if (Us.Guid != value)
				{
					Us.Guid = value;
					ChangeDetected(ChangeResponseType.All, null, ChangeFunctionCallType.VariableUpdate);
				}
				ValueJustSet(ChangeFunctionCallType.VariableUpdate);
			}
		}

		public void RandomiseGuid()
		{
			Guid = Guid.NewGuid();
		}
	}
	
	/// <summary>
	/// The constructor's new dictionary becomes both the initial and the current value, so in-place
	/// edits reach both, and emptiness is used as the default test instead. The three abstract
	/// members are the per-entry save hooks: the entry count with a fixed byte size per entry,
	/// writing one entry into bytes, and adding one entry from bytes.
	/// </summary>
	public abstract class VarDictionary<TKey, TValue> : Var<Dictionary<TKey, TValue>>, IVarCustomSave
	{
		protected VarDictionary() : base(new Dictionary<TKey, TValue>())
		{
		}
		
		public override bool RetainsDefaultValue()
		{
			return Us.Count == 0;
		}
		
		public abstract uint EntriesAndBytesPerEntry(out uint keyBytes);
		public abstract void EntryToByte(uint keyIndex, ref byte[] byteArray);
		public abstract void ByteToEntry(byte[] bytes);

		/// <summary>
		/// Dictionary.Add throws on a duplicate key before any callback runs.
		/// </summary>
		public void Add(TKey key, TValue value)
		{
			Us.Add(key, value);
			ChangeDetected(ChangeResponseType.All, null, ChangeFunctionCallType.VariableUpdate);
			ValueJustSet(ChangeFunctionCallType.VariableUpdate);
		}
		
		/// <summary>
		/// Always reports a change, even when the dictionary was already empty.
		/// </summary>
		public void Clear()
		{
			Us.Clear();
			ChangeDetected(ChangeResponseType.All, null, ChangeFunctionCallType.VariableUpdate);
			ValueJustSet(ChangeFunctionCallType.VariableUpdate);
		}

		/// <summary>
		/// Empty is the default, so resetting clears the entries.
		/// </summary>
		public override void Reset()
		{
			if (Us.Count != 0) Clear();
		}

		/// <summary>
		/// Clears without any callback, ready for ByteToEntry to refill the entries.
		/// </summary>
		public void PrepareForLoading()
		{
			Us.Clear();
		}

		public virtual void AfterLoading()
		{
		}
		
		public int Count
		{
			get
			{
				return Us.Count;
			}
		}
		
		public bool TryGetValue(TKey key, out TValue value)
		{
			return Us.TryGetValue(key, out value);
		}
	}
	
	/// <summary>
	/// Clamps rather than wraps: pitch is held to [-90, 90], yaw and roll to [-180, 180], so a yaw
	/// of 190 is stored as 180.
	/// </summary>
	public class VarEulerAngles : Var<UnityEngine.Vector3>
	{
		public VarEulerAngles(UnityEngine.Vector3 initial) : base(initial) { }

		public override UnityEngine.Vector3 Us
		{
			get
			{
				return base.Us;
			}
			set
			{
				base.Us = new UnityEngine.Vector3
				(
					Clamping.Clamp(value.x,-90f,90f),
					Clamping.Clamp(value.y,-180f,180f),
					Clamping.Clamp(value.z,-180f,180f)
				);
			}
		}

		/// <summary>
		/// Pitch, Yaw and Roll each rebuild the vector and assign it through Us, so the clamp
		/// applies.
		/// </summary>
		public float Pitch
		{
			get
			{
				return Us.x;
			}
			set
			{
				Us = new UnityEngine.Vector3(value, Us.y, Us.z);

			}
		}
		
		public float Yaw
		{
			get
			{
				return Us.y;
			}
			set
			{
				Us = new UnityEngine.Vector3(Us.x, value, Us.z);
			}
		}
		
		public float Roll
		{
			get
			{
				return Us.z;
			}
			set
			{
				Us = new UnityEngine.Vector3(Us.x, Us.y, value);
			}
		}


		/// <summary>
		/// UnityEngine.Quaternion.Euler reads the stored angles as degrees.
		/// </summary>
		public UnityEngine.Quaternion ToQuaternion()
		{
			return UnityEngine.Quaternion.Euler(Us);
		}
	}
	
	public class VarFile : VarString
	{
		public VarFile(string str, int maxLength) : base(str, maxLength) {	}

		public override string Us
		{
			get
			{
				return base.Us;
			}
			set
			{
				// The cleaned name then goes through VarString, so the byte-length limit still
				// applies.
				value = Strings.CleanStringDirectoryFileName(value);
				base.Us = value;
			}
		}
	}
	
	public class VarFloatAngle : Var<float>
	{
		public enum LimitType
		{
			Z0To360,
			Z180To180
		}

		private readonly LimitType _limitType;
		
		public VarFloatAngle(float initial, LimitType type) : base(initial)
		{
			_limitType = type;
		}

		public override float Us
		{
			get
			{
				return base.Us;
			}
			set
			{
				// C#'s % keeps the sign of the left side, so -370 becomes -10 before the range
				// helper runs.
				value %= 360f;
				
				if (_limitType == LimitType.Z0To360)
				{
					base.Us = Angles.FixRot(value);
				}
				else
				{
					base.Us = Angles.FixRot180To180(value);
				}
			}
		}
	
	}
	
	public class VarFloatClamp : Var<float>
	{
		public ClampMode ClampMode { get; set; } = ClampMode.Clamp;
		
		protected float _min;
		protected float _max;
		protected NoLimitMode _noLimit;
		
		public VarFloatClamp(float initial, float min, float max, NoLimitMode noLimit = NoLimitMode.None) : base(initial)
		{
			_min = min;
			_max = max;
			_noLimit = noLimit;
		}

		/// <summary>
		/// The getter also clamps and writes back an out-of-range stored value, such as a loaded
		/// one or one left outside changed bounds, so a read can fire the change callbacks.
		/// </summary>
		public override float Us
		{
			get
			{
				var us = base.Us;
				var clamped = Clamping.ClampThis(us, ClampMode, _min, _max);
				
				if (clamped != us)
				{
					base.Us = clamped;
				}

				return base.Us;
			}
			set
			{
				base.Us = Clamping.ClampThis(value, ClampMode, _min, _max);
			}
		}
		
		
		public bool LessThanMax
		{
			get
			{
				return Us < _max;
			} 
		}

		public bool MoreThanMin
		{
			get
			{
				return Us > _min;
			}
		}
		
		public bool IsMax
		{
			get
			{
				return Us == _max;
			} 
		}
		
		public bool IsMin
		{
			get
			{
				return Us == _min;
			} 
		}

		public float Max
		{
			get
			{
				return _max;
			} 
			set
			{
				// Reading Us after _max changes already re-clamps through the getter.
				_max = value;
				if (Us > _max) Us = _max;
			}
		}
		
		public float Min
		{
			get
			{
				return _min;
			} 
			set
			{
				_min = value;
				if (Us < _min) Us = _min;
			}
		}
		
		
		/// <summary>
		/// Wraps to Min once the sum passes Max by more than half a step. With Min 0, Max 1 and a
		/// step of 0.25, 0.75 goes to 1.0 because 1.0 ≤ 1.125, and from 1.0 the sum 1.25 is over
		/// 1.125, so the value goes to 0.
		/// </summary>
		public void Increment(float increment)
		{
			float t = Us;

			t += increment;
			
			if (t > Max + (increment/2))
			{
				Us = Min;
			}
			else
			{
				Us = t;
			}
			
		}
	
		
		/// <summary>
		/// Returns an infinity marker when the value sits on a bound flagged as unlimited.
		/// </summary>
		public override string ToString()
		{
			if (IsMax && _noLimit.HasAFlagNoGarbage(NoLimitMode.Max))
			{
				return ("<i>[+infinity]</i>");
			}
			if (IsMin && _noLimit.HasAFlagNoGarbage(NoLimitMode.Min))
			{
				return ("<i>[-infinity]</i>");
			}
			
			return base.ToString();
		}

	}
	
	/// <summary>
	/// Us is the interval, in GameTimer.Instance.TimeCache units. TryNow succeeds at most once per
	/// interval and records the time of each success; _last starts low so the first call succeeds.
	/// </summary>
	public class VarFloatTicker : Var<float>
	{
		private float _last = -10000;
		public VarFloatTicker(float initial) : base(initial)
		{
		}
		
		protected float GetTime()
		{
			return GameTimer.Instance.TimeCache;
		}
		
		public bool TryNow()
		{
			if (GetTime() > _last + Us)
			{
				_last = GetTime();
				return true;
			}
			else return false;
			
		}
	}	
		
	public class VarId : Var<int>
	{
		public VarId(int initial) : base(initial) { }
		
		/// <summary>
		/// One shared generator for every VarId.
		/// </summary>
		static Random _rng = new Random();
		
		public bool LockedForThisSession { get; set; } 

		/// <summary>
		/// -1 marks an ID that has not been set.
		/// </summary>
		public bool IsUnset => Us == -1;

		[Obsolete("It's better to use '((MainConstruct) MainConstruct).GetNewBlockIndex();' in order to ensure that the Id is unique on the whole Construct")]
		public void GenerateId()
		{
			Us = _rng.Next();
		}

		[Obsolete("It's better to use '((MainConstruct) MainConstruct).GetNewBlockIndex();' in order to ensure that the Id is unique on the whole Construct")]
		public void GenerateIdIfUnset()
		{
			if (IsUnset)
			{
				GenerateId();
			}
		}

		public override int Us
		{
			get => base.Us;
			set
			{
				// An equal value returns before the lock check, so it logs nothing and, unlike the
				// base setter, runs no just-set action.
				if (value == _us.TheValue)
				{
					return;
				}
				if (LockedForThisSession)
				{
					AdvLogger.LogError("Trying to change an ID that is locked", LogOptions._AlertDevInGame);
					return;	
				}
				base.Us = value;
			}
		}
	}
	
	/// <summary>
	/// Unlike VarFloatClamp, changing Min or Max here does not re-clamp the current value.
	/// </summary>
	public class VarIntClamp : Var<int>
	{
		protected int _min;
		protected int _max;
		protected NoLimitMode _noLimit;
		
		public VarIntClamp(int initial, int min, int max, NoLimitMode noLimit = NoLimitMode.None) : base(initial)
		{
			_min = min;
			_max = max;
			_noLimit = noLimit;
		}

		public override int Us
		{
			get
			{
				return base.Us;
			}
			set
			{
				base.Us = Clamping.Clamp(value, _min, _max);
			}
		}
		
		public bool LessThanMax
		{
			get => Us < _max;
		}

		public bool MoreThanMin
		{
			get => Us > _min;
		}
		
		public bool IsMax
		{
			get => Us == _max;
		}
		
		public bool IsMin
		{
			get => Us == _min;
		}

		public int Max
		{
			get => _max;
			set => _max = value;
		}
		
		public int Min
		{
			get => _min;
			set => _min = value;
		}
		
		public override string ToString()
		{
			if (IsMax && _noLimit.HasAFlagNoGarbage(NoLimitMode.Max))
			{
				return ("<i>[+infinity]</i>");
			}
			if (IsMin && _noLimit.HasAFlagNoGarbage(NoLimitMode.Min))
			{
				return ("<i>[-infinity]</i>");
			}
			
			return base.ToString();
		}

		/// <summary>
		/// With min 0 and max 3, the values go 0, 1, 2, 3, 0. A value above a lowered max is
		/// clamped to max by Us++ and wraps on the next call.
		/// </summary>
		public void IncrementAndLoop()
		{
			if (Us == _max)
			{
				Us = _min;
			}
			else
			{
				Us++;
			}
		}
	}
	
	/// <summary>
	/// Never lowers the value: the larger of the new and current values is rounded to the nearest
	/// multiple of Multiple, so setting a smaller number keeps the current one.
	/// </summary>
	public class VarIntMaximum : Var<int>
	{
		public int Multiple = 1;
		
		public VarIntMaximum(int initial) : base(initial) { }
		public VarIntMaximum(IBackingSource<int> backer) : base(backer) { }

		public override int Us
		{
			get
			{
				return base.Us;
			}
			set
			{
				base.Us = Rounding.RoundToNearestMultipleOf(Clamping.Max(value, _us.TheValue), Multiple);
			}
		}
	}
	/// <summary>
	/// Shares VarDictionary's default rule and save hooks, using a list instead.
	/// </summary>
	public abstract class VarList<TType> : Var<List<TType>>, IVarCustomSave
	{
		protected VarList() : base(new List<TType>())
		{
		}
		
		public override bool RetainsDefaultValue()
		{
			return Us.Count == 0;
		}
		
		public abstract uint EntriesAndBytesPerEntry(out uint entryBytes);
		public abstract void EntryToByte(uint keyIndex, ref byte[] byteArray);
		public abstract void ByteToEntry(byte[] bytes);

		public void Add(TType newThing)
		{
			Us.Add(newThing);
			ChangeDetected(ChangeResponseType.All, null, ChangeFunctionCallType.VariableUpdate);
			ValueJustSet(ChangeFunctionCallType.VariableUpdate);
		}
		
		/// <summary>
		/// List.Remove removes only the first equal item, and a change is reported only if one was
		/// present; the just-set action runs either way.
		/// </summary>
		public void Remove(TType oldThing)
		{
			if (Us.Contains(oldThing))
			{
				Us.Remove(oldThing);
				ChangeDetected(ChangeResponseType.All, null, ChangeFunctionCallType.VariableUpdate);
			}
			ValueJustSet(ChangeFunctionCallType.VariableUpdate);
		}

		/// <summary>
		/// For edits made directly on the list held by Us, which report nothing by themselves.
		/// </summary>
		public void ManualFlushChanges()
		{
			ChangeDetected(ChangeResponseType.All, null, ChangeFunctionCallType.VariableUpdate);
			ValueJustSet(ChangeFunctionCallType.VariableUpdate);			
		}
		
		public void Clear()
		{
			try
			{
				Us.Clear();
			}
			catch (IndexOutOfRangeException e)
			{
				// The new list is assigned through the Us setter, so that assignment reports its
				// own change before the one below.
				Us = new List<TType>();
				AdvLogger.LogException("IndexOutOfRangeException clearing a VarList. Replacing list.", e, LogOptions._AlertDevAndCustomerInGame);
			}
			
			ChangeDetected(ChangeResponseType.All, null, ChangeFunctionCallType.VariableUpdate);
			ValueJustSet(ChangeFunctionCallType.VariableUpdate);
		}

		/// <summary>
		/// Empty is the default, so resetting clears the entries.
		/// </summary>
		public override void Reset()
		{
			if (Us.Count != 0) Clear();
		}
			
		/// <summary>
		/// Lets foreach run over the VarList; editing the list during the loop makes List's
		/// enumerator throw.
		/// </summary>
		public IEnumerator<TType> GetEnumerator()
		{
			foreach (var item in Us)
			{
				yield return item;
			}
		}
		
		public int Count
		{
			get
			{
				return Us.Count;
			}
		}
		
		public void PrepareForLoading()
		{
			Us.Clear();
		}

		public virtual void AfterLoading()
		{
		}
		
		public TType this[int key]
		{
			get
			{
				return Us[key];
			}
		}
	}
	
	public class VarString : Var<string>
	{
		private readonly int _maxLength;
		
		/// <summary>
		/// maxLength counts UTF-8 bytes and is capped at 9500. The constructor stores str without
		/// the setter, so the initial value is not trimmed or null-checked.
		/// </summary>
		public VarString(string str, int maxLength = 9500) : base(str)
		{
			if (maxLength > 9500)
			{
				AdvLogger.LogWarning
					("Cannot save strings longer than 9500- will use 9500.", LogOptions._AlertDevAndCustomerInGame);
				
				maxLength = 9500;
			}

			_maxLength = maxLength;
		}

		public override string Us
		{
			get => base.Us;
			set
			{
				if (value == null)
				{
					value = "";
				}
				// Adds each char's UTF-8 size and cuts before the first char that goes over. With
				// maxLength 5, "héllo" sums to 1, 3, 4, 5, 6 and is cut to "héll"; the loop then
				// ends because i is no longer below the shorter length.
				if (Encoding.UTF8.GetByteCount(value) > _maxLength)
				{
					int len = 0;
					for (int i = 0; i < value.Length; i++)
					{

						len += Encoding.UTF8.GetByteCount(new[] { value[i] });

						if (len > _maxLength) value = value.Substring(0, i);

					}
				}
				base.Us = value;
			}
		}
	}
	
	public class VarStringName : VarString
	{
		/// <summary>
		/// False whenever the value contains "NOPID"; recomputed after each set.
		/// </summary>
		public virtual bool IsPidAllowed { get; set; }

		public VarStringName(string str, int maxLength) : base(str, maxLength)
		{
			IsPidAllowed = !Us.Contains("NOPID");
		}
		public override string Us
		{
			get
			{
				return base.Us;
			}
			set
			{
				base.Us = value;
				IsPidAllowed = !Us.Contains("NOPID");
			}
		}
		public string ParseAName()
		{
			if (string.IsNullOrEmpty(Us))
			{
				return "Unnamed";
			}
			else return Us;
		}
	}
	
	/// <summary>
	/// x is the lower bound and y the upper; setting one end pushes the other to keep at least
	/// _separation between them. With separation 1 and (0, 5), Lower = 4.5 gives (4.5, 5.5), and
	/// Upper = 0.5 gives (-0.5, 0.5).
	/// </summary>
	public class VarVector2Pair : Var<UnityEngine.Vector2>
	{
		private readonly float _separation;
		
		public VarVector2Pair(UnityEngine.Vector2 initial, float separation) : base(initial)
		{
			_separation = separation;
		}

		public virtual float Lower
		{
			get
			{
				return Us.x;
			}
			set
			{
				Us = new UnityEngine.Vector2(value, Math.Max(value + _separation, Us.y));
			}
		}
		
		public virtual float Upper 
		{
			get
			{
				return Us.y;
			}
			set
			{
				Us = new UnityEngine.Vector2( Math.Min(value - _separation,  Us.x), value);
			}
		}
		
		public bool InBounds(float f)
		{
			return ( f >= Lower && f <= Upper);
		}
	}
	
	public class VarVector2PairClamp : VarVector2Pair
	{
		private float _min;
		private float _max;
		private NoLimitMode _limits;
		
		public VarVector2PairClamp(UnityEngine.Vector2 initial, float separation, float min, float max, NoLimitMode noLimit = NoLimitMode.None) : base(initial, separation)
		{
			// The Min and Max setters keep min ≤ max; for example, Min 5 followed by Max 3 makes
			// both 3.
			Min = min;
			Max = max;
			_limits = noLimit;
		}

		public float RndBetween => Aux.Rnd.NextFloat(Lower, Upper);

		public override float Lower
		{
			get
			{
				return base.Lower;
			}
			set
			{
				// Only the assigned end is clamped to [_min, _max] before the base setter keeps
				// the separation.
				base.Lower = Clamping.Clamp(value,_min,_max);
			}
		}
		
		public override float Upper
		{
			get
			{
				return base.Upper;
			}
			set
			{
				base.Upper = Clamping.Clamp(value,_min,_max);
			}
		}

		public bool LessThanMax
		{
			get => Us.y < _max;
		}

		public bool MoreThanMin
		{
			get => Us.x > _min;
		}
		
		public bool IsMax
		{
			get => Us.y == _max;
		}
		
		public bool IsMin
		{
			get => Us.x == _min;
		}

		public float Min
		{
			get => _min;
			set
			{
				_min = value;
				if (_min > _max) _max = _min; 
			}
		}
		
		public float Max
		{
			get => _max;
			set 
			{
				_max = value;
				if (_min > _max) _min = _max; 
			}
		}
		
		/// <summary>
		/// Hides the base InBounds rather than overriding it. A side counts as unbounded when its
		/// NoLimit flag is set and that end sits on its limit.
		/// </summary>
		public bool InBounds(float f)
		{
			return ( (f >= Lower || _limits.HasAFlagNoGarbage(NoLimitMode.Min) && IsMin) && (f <= Upper || _limits.HasAFlagNoGarbage(NoLimitMode.Max) && IsMax) );
		}

		/// <summary>
		/// With (2, 5) and no flags this gives "[2, 5]"; with the Min flag set and Lower at _min it
		/// gives "(-∞, 5]".
		/// </summary>
		public string ToString(string format)
		{
			string lower = IsMin && _limits.HasAFlagNoGarbage(NoLimitMode.Min)
				? "(-∞, "
				: "[" + Lower.ToString(format) + ", ";
			
			string higher = IsMax && _limits.HasAFlagNoGarbage(NoLimitMode.Max)
				? "+∞)"
				: Upper.ToString(format) + "]";

			return lower + higher;
		}
		
		public override string ToString()
		{
			return ToString("0.###");
		}
		
		public string LowerToString()
		{
			if (IsMin && _limits.HasAFlagNoGarbage(NoLimitMode.Min))
			{
				return ("<i>[-infinity]</i>");
			}
			else
			{
				return Lower.ToString();
			}
		}
		public string UpperToString()
		{
			if (IsMax && _limits.HasAFlagNoGarbage(NoLimitMode.Max))
			{
				return ("<i>[+infinity]</i>");
			}
			else
			{
				return Upper.ToString();
			}
		}
	}
}
