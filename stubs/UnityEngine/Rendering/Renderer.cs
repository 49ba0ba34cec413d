// Stand-in for UnityEngine.Renderer, MeshRenderer, SkinnedMeshRenderer and SpriteRenderer (drawing components):
// keep their materials (material/materials give this renderer's own copies, made on first use, as the engine
// does; sharedMaterial(s) the assets), enabled, and a sprite renderer's sprite and color. Nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField]
        private Material[] m_Materials = new Material[0];

        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { SetFirst(value); }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        public Material material
        {
            get
            {
                if (m_Materials.Length == 0)
                {
                    return null;
                }
                Material[] list = (Material[])m_Materials.Clone();
                list[0] = OwnCopy(list[0]);
                m_Materials = list;
                return list[0];
            }
            set { SetFirst(value); }
        }

        /// <summary>
        /// This property is read-only in this stub, unlike Unity's Renderer.materials, which can
        /// also be assigned.
        /// </summary>
        public Material[] materials
        {
            get
            {
                Material[] list = new Material[m_Materials.Length];
                for (int i = 0; i < list.Length; i++)
                {
                    list[i] = OwnCopy(m_Materials[i]);
                }
                m_Materials = list;
                return (Material[])list.Clone();
            }
        }

        private void SetFirst(Material value)
        {
            Material[] list = m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1];
            list[0] = value;
            m_Materials = list;
        }

        // The renderer's own instance of a shared material, named "<name> (Instance)".
        private Material OwnCopy(Material shared)
        {
            if (shared == null || shared.m_Owner == this)
            {
                return shared;
            }
            Material copy = new Material(shared);
            copy.name = shared.name + " (Instance)";
            copy.m_Owner = this;
            return copy;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;
    }
}
