/*
 * Exposes the x, y and z components of a wrapped Vector3. Each setter assigns a whole new Vector3
 * that keeps the other two components; for example, setting y to 2 on (1, 0, 3) gives (1, 2, 3).
 */
namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    using UnityEngine;

    public class VarVector3 : Var<Vector3>
    {
        public VarVector3(Vector3 initial)
            : base(initial)
        {
        }

        public float x
        {
            get {return this.Us.x;}
            set {this.Us = new Vector3(value, this.Us.y, this.Us.z);}
        }

        public float y
        {
            get {return this.Us.y;}
            set {this.Us = new Vector3(this.Us.x, value, this.Us.z);}
        }

        public float z
        {
            get {return this.Us.z;}
            set {this.Us = new Vector3(this.Us.x, this.Us.y, value);}
        }
    }
}
