// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
namespace UnityEngine
{
    /// <summary>Bit mask of layers 0..31. Layer names live in a static table that starts empty.</summary>
    public partial struct LayerMask
    {
        private static readonly string[] s_layerNames = new string[32];

        private int m_bits;

        public int value { get => m_bits; set => m_bits = value; }

        public static implicit operator int(LayerMask mask) => mask.m_bits;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_bits = intVal };

        /// <summary>Name of the layer, or "" when it has none or is out of range.</summary>
        public static string LayerToName(int layer) =>
            layer >= 0 && layer < 32 && s_layerNames[layer] != null ? s_layerNames[layer] : "";

        /// <summary>Index of the named layer, or -1.</summary>
        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++)
                if (!string.IsNullOrEmpty(s_layerNames[i]) && s_layerNames[i] == layerName) return i;
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
