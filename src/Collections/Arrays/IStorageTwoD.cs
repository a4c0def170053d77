/*
 * Describes 2D storage addressed by integer coordinates. Vector2i overloads exist only for Write
 * and Read.
 */
using System;
using SeltaVel.Core.Types;

namespace SeltaVel.Core.Collections.Arrays
{
    public interface IStorageTwoD<objTypeToStore>
    {
        void Write( int x, int y, objTypeToStore obj );

        void Write( Vector2i p, objTypeToStore obj );

        objTypeToStore Read( int x, int y );

        objTypeToStore Read( Vector2i p );

        /// <summary>
        /// Gives the value through the out parameter and returns whether one was read, as an
        /// alternative to Read plus HasEntry.
        /// </summary>
        bool TryRead( int x, int y, out objTypeToStore readValue );

        bool Is( int x, int y, Func<objTypeToStore, bool> fn );

        void RemoveAt( int x, int y );

        bool HasEntry( int x, int y );

        void Clear();
    }
}
