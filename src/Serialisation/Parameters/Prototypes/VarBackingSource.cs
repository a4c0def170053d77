/*
 * Two stores for a Var's value. BackingSourceField keeps the value and its default in its own
 * properties. BackingSourceProperty reads and writes a named public property on another object
 * through reflection. Both count the value as default when it equals Initial.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    /// <summary>
    /// The constructor's value becomes both the current value and the default.
    /// </summary>
    public class BackingSourceField<T> : IBackingSource<T>
    {
        public T TheValue { get; set; }

        public T Initial { get; set; }

        public bool IsDefault => EqualityComparer<T>.Default.Equals(TheValue, Initial);

        public void ResetToDefault()
        {
            TheValue = Initial;
        }

        public void ProvidebackingObject(object o){ }

        public BackingSourceField(T initial)
        {
            TheValue = initial;
            Initial = initial;
        }
    }

    //backs the variable up with a public property of an object instance, instead of a value
    //for example, so you are setting the public property "EngineMultiplier" with your var instead of owning an instance of EngineMultiplier
    public class BackingSourceProperty<T, ObjType> : IBackingSource<T>
    {
        private readonly string _propertyName;
        private ObjType _obj;
        private PropertyInfo _objProperty;

        public BackingSourceProperty(string propertyName)
        {
            _propertyName = propertyName;
        }

        public T Initial { get; set; }

        /// <summary>
        /// Looks up the property by name on the object's runtime type and takes its current value
        /// as the new Initial, so the default is whatever the object held when attached.
        /// GetProperty with no flags finds only public properties.
        /// </summary>
        public ObjType Object
        {
            set
            {
                _obj = value;
                _objProperty = _obj.GetType().GetProperty(_propertyName);
                Initial = TheValue;
            }
        }

        /// <summary>
        /// Until an object that has the property is attached, reads give default(T) and writes are
        /// dropped.
        /// </summary>
        public T TheValue
        {
            get
            {
                if (_objProperty == default(PropertyInfo))
                    return default;

                return (T)_objProperty.GetValue(_obj);
            }
            set
            {
                if (_objProperty != default(PropertyInfo))
                    _objProperty.SetValue(_obj, value);
            }
        }

        public bool IsDefault => EqualityComparer<T>.Default.Equals(TheValue, Initial);

        public void ResetToDefault()
        {
            TheValue = Initial;
        }

        /// <summary>
        /// Attaches only when o's runtime type is exactly ObjType; an object of a derived type is
        /// ignored. o must not be null.
        /// </summary>
        public void ProvidebackingObject(object o)
        {
            if (o.GetType() == typeof(ObjType))
            {
                Object = (ObjType)o;
            }
        }

    }
}
