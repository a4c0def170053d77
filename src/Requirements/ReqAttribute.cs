/*
 * Marks a method with one or more requirement references, each a set number and an id with an
 * optional description. Repeats are allowed, and overriding methods inherit the marks.
 */
using System;

namespace SeltaVel.Core.Requirements
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
    public class ReqAttribute : Attribute
    {
        public int Set;
        public int Id;

        public string Description;


        public ReqAttribute(int set, int id)
        {
            Set = set;
            Id = id;
        }

        public ReqAttribute(int set, int id, string desc):
            this(set, id)
        {
            Description = desc;
        }
    }
}
