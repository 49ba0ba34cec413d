// Stand-in for UnityEngine.GUIText (legacy screen text component): keeps text, offset, size and its material.
namespace UnityEngine
{
    public class GUIText : Behaviour
    {
        public string text { get; set; } = string.Empty;

        public Vector2 pixelOffset { get; set; }

        public int fontSize { get; set; }

        private Material m_Material;

        public Material material
        {
            get
            {
                if (m_Material == null)
                {
                    m_Material = new Material((Shader)null);
                }
                return m_Material;
            }
            set { m_Material = value; }
        }
    }
}
