// Stand-in for the standard assets' legacy ImageEffectBase (base of camera image effects): holds the effect's
// shader and makes its material from that shader on first use. The material is public here (protected in the
// asset) so a host can read the values an effect sets on it.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
    public Shader shader;

    Material m_Material;

    public Material material
    {
        get
        {
            if (m_Material == null)
                m_Material = new Material(shader);
            return m_Material;
        }
    }
}
