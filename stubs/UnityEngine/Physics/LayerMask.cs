// Stand-in for UnityEngine.LayerMask (engine layers): a bit mask of layers, and the layer names (the engine's
// built-in ones; any other name gets the next free user layer, 8..31, the first time it is asked for).
namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] names = CreateNames();

        int mask;

        public static implicit operator int(LayerMask layerMask)
        {
            return layerMask.mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask result = new LayerMask();
            result.mask = intVal;
            return result;
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            int index = System.Array.IndexOf(names, layerName);
            if (index >= 0)
            {
                return index;
            }
            for (int i = 8; i < names.Length; i++)
            {
                if (names[i] == null)
                {
                    names[i] = layerName;
                    return i;
                }
            }
            return -1;
        }

        static string[] CreateNames()
        {
            string[] result = new string[32];
            result[0] = "Default";
            result[1] = "TransparentFX";
            result[2] = "Ignore Raycast";
            result[4] = "Water";
            result[5] = "UI";
            return result;
        }
    }
}
