/*
 * A typed value holder whose reads and writes go through an IBackingSource and which reports each
 * real change to its listeners and owner. Setting Us compares the new value with the stored one;
 * when they differ it stores the new value and calls ChangeDetected, which may set the changed
 * flag, runs InherentChangeCallback, the change action and Callback.SomethingChanged. Changed or
 * not, the just-set action runs afterwards. SyncedChange is the loading path, driven by
 * SaveCriteria and tagging calls as Paste, Sync or Load. The non-generic Var base keeps the
 * changed flag and the Callback so code can handle any Var without knowing T.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.JsonPlus.Converters;
using SeltaVel.Core.Logger;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	public class Var<T> : Var
	{
		public T Initial
		{
			get => _us.Initial;
			set => _us.Initial = value;
		}

		/// <summary>
		/// Only the Us setter checks Locked; SyncedChange, Reset and AlterDefault still change the
		/// value.
		/// </summary>
		public bool Locked { get; set; } = false;
		
		private Action<T, ChangeFunctionCallType> _onJustSet = null;
		private Action<T, T, ChangeFunctionCallType> _onChange = null;
		/// <summary>
		/// Response type for the next change made through the Us setter; ControlSyncType sets it
		/// for one assignment, and the setter puts it back to All after a change.
		/// </summary>
		private ChangeResponseType _typeCache = ChangeResponseType.All;
		public bool ErrorIfNoChangeCallback = true;

		public Var(T initial)
		{
			_us = new BackingSourceField<T>(initial);
		}
		
		public Var(IBackingSource<T> backer)
		{
			_us = backer;
		}
		
		public override Type GetContainedType()
		{
			return typeof(T);
		}
		
		public override string ToString()
		{
			return _us.TheValue.ToString();
		}
		
		public override object GetUntypedObject()
		{
			return _us.TheValue;
		}
		
		public override void ProvideBackingObject(object o)
		{
			_us.ProvidebackingObject(o);
		}

		/// <summary>
		/// A T that implements IOneDoubleToSave is saved as a double, so that double is written
		/// into the current Us object, which is then passed on. Any other o is cast straight to T
		/// and throws if it is not one.
		/// </summary>
		public override void SetUntypedObject(object o, SaveCriteria criteria)
		{
			if (typeof(IOneDoubleToSave).IsAssignableFrom(typeof(T)) && o.GetType() == typeof(double)) //it gets saves as doubles
			{
				IOneDoubleToSave oneDouble = (Us as IOneDoubleToSave);
				
				oneDouble.OurDoubleToSave = (double) o;
				
				SyncedChange((T) oneDouble, criteria);
			}
			else
			{
				SyncedChange((T) o, criteria);
			}
		}

		public bool JustSetActionAlreadySet
		{
			get { return _onJustSet != null; }
		}

		/// <summary>
		/// Only one just-set listener is allowed; a second one throws unless allowOverride is set.
		/// callItNow runs it at once with the Initial call type.
		/// </summary>
		public void SetJustSetAction(Action<T, ChangeFunctionCallType> newAction, bool callItNow = false, bool allowOverride = false)
		{
			if (JustSetActionAlreadySet && !allowOverride)
				throw new Exception("Cannot register two listeners to the justSet action");

			_onJustSet = newAction;
				
			if (callItNow)
				_onJustSet(Us, ChangeFunctionCallType.Initial);
		}
		
		public bool ChangeActionAlreadySet
		{
			get { return _onChange != null; }
		}

		/// <summary>
		/// Same single-listener rule as the just-set action; callItNow passes the current value as
		/// both new and old.
		/// </summary>
		public void SetChangeAction(Action<T, T, ChangeFunctionCallType> newAction, bool callItNow = false, bool allowOverride = false)
		{
			if (ChangeActionAlreadySet && !allowOverride)
			{
				throw new InvalidOperationException("Cannot register two listeners to the change action");
			}
			_onChange = newAction;
			if (callItNow)
			{
				_onChange(Us, Us, ChangeFunctionCallType.Initial);
			}
		}

		/// <summary>
		/// Writes _us.TheValue directly, so the Locked check and any clamping or cleaning in a
		/// subclass's Us setter are skipped for loaded values. Paste reports All and sets the
		/// changed flag; Sync and Load report LocalOnly. Any other criteria throws.
		/// </summary>
		public void SyncedChange(T loadedValue, SaveCriteria criteria)
		{
			if (criteria == SaveCriteria.CopyPastingOfEverything)
			{
				if (!EqualityComparer<T>.Default.Equals(loadedValue, _us.TheValue))
				{
					T oldValue = _us.TheValue;
					_us.TheValue = loadedValue;
					ChangeDetected(ChangeResponseType.All, oldValue, ChangeFunctionCallType.Paste);
				}
				ValueJustSet(ChangeFunctionCallType.Paste);
					
			}
			else if (criteria == SaveCriteria.MultiplayerSyncOfChanges)
			{
				if (!EqualityComparer<T>.Default.Equals(loadedValue, _us.TheValue))
				{
					T oldValue = _us.TheValue;
					_us.TheValue = loadedValue;
					ChangeDetected(ChangeResponseType.LocalOnly, oldValue, ChangeFunctionCallType.Sync);
				}
				ValueJustSet(ChangeFunctionCallType.Sync);
			}
			else if (criteria == SaveCriteria.SavingOfNonDefaultValues || criteria == SaveCriteria.Saving)
			{
				if (!EqualityComparer<T>.Default.Equals(loadedValue, _us.TheValue))
				{
					T oldValue = _us.TheValue;
					_us.TheValue = loadedValue;
					ChangeDetected(ChangeResponseType.LocalOnly, oldValue, ChangeFunctionCallType.Load);
				}
				ValueJustSet(ChangeFunctionCallType.Load);
			}
			else
			{
				throw new ArgumentException($"Unknown save criteria flag ({criteria})");
			}
		}
		
		protected IBackingSource<T> _us { get; set; }
		
		/// <summary>
		/// Subclasses override this to reshape the value and then call base. When Locked, the
		/// setter returns before the just-set action runs.
		/// </summary>
		public virtual T Us
		{
			get
			{
				return _us.TheValue;
			}
			set
			{
				if (Locked)
				{
					return;
				}
				
				if (!EqualityComparer<T>.Default.Equals(value, _us.TheValue))
				{
					T oldValue = _us.TheValue;
					_us.TheValue = value;
					ChangeDetected(_typeCache, oldValue, ChangeFunctionCallType.VariableUpdate);
					_typeCache = ChangeResponseType.All;
				}
				
				ValueJustSet(ChangeFunctionCallType.VariableUpdate);
			}
		}

		protected void ValueJustSet(ChangeFunctionCallType callType)
		{
			_onJustSet?.Invoke(Us, callType);
		}
		
		/// <summary>
		/// For example, ControlSyncType(v, LocalOnly) runs the callbacks without setting the
		/// changed flag, and None runs no callbacks. The cache goes back to All even when nothing
		/// changed or the Var is locked.
		/// </summary>
		public virtual void ControlSyncType(T val, ChangeResponseType type)
		{
			_typeCache = type;
			Us = val;
			_typeCache = ChangeResponseType.All;
		}

		/// <summary>
		/// Only All sets _changed. None skips every callback, and any other type runs them without
		/// setting the flag. When there is no Callback, an error is logged if
		/// ErrorIfNoChangeCallback is true.
		/// </summary>
		protected void ChangeDetected(ChangeResponseType type, T oldValue, ChangeFunctionCallType callType)
		{
			if (type == ChangeResponseType.All)
			{
				_changed = true;
			}

			if (type != ChangeResponseType.None)
			{
				InherentChangeCallback();
				_onChange?.Invoke(_us.TheValue, oldValue, callType);
				
				if (Callback != null)
				{
					Callback.SomethingChanged(type);
				}
				else if(ErrorIfNoChangeCallback)
				{
					AdvLogger.LogError($"No ChangeDetected Callback (i.e. PrototypeSystem master class) detected for {GetType()} ({this})", LogOptions.PopupDev | LogOptions.StackTrace);
				}
			}
		}
		protected virtual void InherentChangeCallback()
		{
			
		}
		
		/// <summary>
		/// Sets both the default and the current value without any change or just-set callback.
		/// </summary>
		public void AlterDefault(T newInitial)
		{
			AlterDefaultWithoutModifyingCurrentValue(newInitial);
			_us.TheValue = newInitial;
		}
		
		public void AlterDefaultWithoutModifyingCurrentValue(T newInitial)
		{
			_us.Initial = newInitial;
		}

		public override bool RetainsDefaultValue()
		{
			return _us.IsDefault;
		}

		public static implicit operator T(Var<T> v)
		{
			return v.Us;
		}

		/// <summary>
		/// A change, reported as All, happens only if the value differed from Initial; the just-set
		/// action runs either way.
		/// </summary>
		public override void Reset()
		{
			if (!_us.IsDefault)
			{
				T oldValue = _us.TheValue;
				_us.ResetToDefault();
				ChangeDetected(ChangeResponseType.All, oldValue, ChangeFunctionCallType.VariableUpdate);
			}
			ValueJustSet(ChangeFunctionCallType.VariableUpdate);
		}
		
		/// <summary>
		/// Both equality and the hash follow the current value, so the hash changes whenever Us
		/// changes.
		/// </summary>
		public override bool Equals(object obj)
		{
			Var<T> var = obj as Var<T>;
			return var != null && EqualityComparer<T>.Default.Equals(_us.TheValue, var._us.TheValue);
		}

		public override int GetHashCode()
		{
			return 477423718 + EqualityComparer<T>.Default.GetHashCode(_us.TheValue);
		}
	}

	/// <summary>
	/// Non-generic base holding the changed flag and the owner callback; its virtual members do
	/// nothing until Var&lt;T&gt; overrides them.
	/// </summary>
	public abstract class Var
	{
		protected bool _changed;
		public IPrototypeCallback Callback;

		public abstract Type GetContainedType();

		/// <summary>
		/// After this, changes find no Callback and log an error if ErrorIfNoChangeCallback is set.
		/// </summary>
		public virtual void CleanUp()
		{
			Callback = null;
		}

		public virtual object GetUntypedObject()
		{
			return null;
		}

		public virtual void SetUntypedObject(object o, SaveCriteria criteria)
		{
		}

		public virtual void Reset()
		{
		}
		
		/// <summary>
		/// True once after one or more All changes, then cleared; IsMarkedAsChanged reads the flag
		/// without clearing it.
		/// </summary>
		public virtual bool GetAndResetChangeFlag()
		{
			if (_changed)
			{
				_changed = false;
				return true;
			}
			return false;
		}

		public bool IsMarkedAsChanged
		{
			get
			{
				return _changed;
			}
		}
		
		public virtual bool RetainsDefaultValue()
		{
			return false;
		}

		public Var()
		{
		}
		public virtual void ProvideBackingObject(object o)
		{
		}

		
	}
}
