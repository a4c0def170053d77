/*
 * Items that compare against T and hold a link to their sorted list.
 */
using System;

namespace SeltaVel.Core.Collections
{
    public interface ISortedListItem<in T> : IComparable<T>
    {
        ISortedListRestricted ParentSortedList { get; set; }
    }
}
