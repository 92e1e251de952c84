// Stands in for the engine's UnityEngine.LayerMask (a bit set of layers; only the built-in layer names exist here).
namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] BUILTIN_LAYERS = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        private int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask mask; mask.m_Mask = intVal; return mask; }

        /// <summary>The layer's index, or -1 for a name the project settings would define (they are not part of this repo).</summary>
        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < BUILTIN_LAYERS.Length; i++)
            {
                if (BUILTIN_LAYERS[i] != null && BUILTIN_LAYERS[i] == layerName) return i;
            }
            return -1;
        }
    }
}
