/*
 * Describes 3D storage addressed by three integers or by a Vector3i. It supports write, read, a
 * predicate test on a cell, removal, presence checks, a full Clear and ClearLowestLevel. Each
 * coordinate method has a Vector3i twin.
 */
using System;
using SeltaVel.Core.Types;

namespace SeltaVel.Core.Collections.Arrays
{
    public interface IStorage<objTypeToStore>
    {
        void Write( int x, int y, int z, objTypeToStore obj );

        void Write( Vector3i p, objTypeToStore obj );
        
        objTypeToStore Read( int x, int y, int z );

        objTypeToStore Read( Vector3i p );

        /// <summary>
        /// Is runs fn against the value stored at that cell and returns its verdict.
        /// </summary>
        bool Is( int x, int y, int z, Func<objTypeToStore, bool> fn );

        bool Is( Vector3i p, Func<objTypeToStore, bool> fn );

        void RemoveAt( int x, int y, int z );

        void RemoveAt( Vector3i p );

        bool HasEntry( int x, int y, int z );

        bool HasEntry( Vector3i p );

        void Clear();

        void ClearLowestLevel();
    }
}
