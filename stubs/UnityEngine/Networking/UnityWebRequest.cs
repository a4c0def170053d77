// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
namespace UnityEngine.Networking
{
    /// <summary>Only here so that `using UnityEngine.Networking;` compiles; src calls none of its members.</summary>
    public partial class UnityWebRequest
    {
    }
}
