/*
 * Collects the save-indexed variable prototypes of a type by reflecting over its properties. It
 * recurses into SubPack properties, accumulating their index offsets. It rejects duplicate save
 * indices and rejects Var properties left unmarked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SeltaVel.Core.Widgets;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    public class AttribSet
    {
        private readonly HashSet<uint> _variableIdHashSet = new HashSet<uint>();
        public List<IAttrib> Attributes = new List<IAttrib>();

        /// <summary>
        /// Set when any added prototype uses uint.MaxValue as its index; such entries skip the
        /// uniqueness check.
        /// </summary>
        public bool ContainsUnsortedData { get; private set; }

        public void Add(IAttrib attrib)
        {
            if (attrib.SaveIndex != uint.MaxValue)
            {
                if (!_variableIdHashSet.Add(attrib.SaveIndex))
                    throw new Exception("Index not unique for " + attrib.Attribute.Name);
            }
            else
            {
                ContainsUnsortedData = true;
            }

            Attributes.Add(attrib);
        }

        /// <summary>
        /// packOffset and subPacks grow with each SubPack level. Example: a pack offset of 100
        /// containing a nested pack offset of 20 gives a variable with index 3 the save index 123.
        /// </summary>
        public void AddAll(IEnumerable<PropertyInfo> allProperties, uint packOffset = 0, params PropertyInfo[] subPacks)
        {
            foreach (var p in allProperties)
            {
                var varAtt = p.GetCustomAttribute<VariableAttribute>();
                var packAtt = p.GetCustomAttribute<SubPack>();

                if (varAtt != null)
                {
                    if (subPacks.Length == 0)
                        Add(new AttribProto(p));
                    else
                        Add(new AttribProtoFromPack(p, packOffset, subPacks));
                }
                else if (packAtt != null)
                {
                    // Prepends the current pack so the chain stays innermost-first, which is the
                    // order AttribProtoFromPack reverses.
                    var allSubPackProperties = new[]{p}.Concat(subPacks).ToArray();
                    AddAll(p.PropertyType.GetProperties(), packOffset + packAtt.IndexOffset, allSubPackProperties);
                }
                else
                {
                    var notNecessaryAtt = p.GetCustomAttribute<IgnoreVariable>();

                    // A Var property must be marked either Variable or IgnoreVariable; otherwise
                    // building the set fails loudly.
                    if (notNecessaryAtt == null)
                        if (typeof(Var).IsAssignableFrom(p.PropertyType))
                            throw new Exception(string.Format("No 'Variable' attribute on {0}. Put an IgnoreVariable attribute on it.", p));
                }
            }
        }
    }
}
