// Stand-in for ImageEffectBase of Unity's Standard Assets (Image Effects), not its code: the base
// of a camera image effect. It keeps the effect's shader and makes, on first use, the material
// that draws with it (hidden, not saved); on start it turns the effect off when no shader is set,
// and on disable it destroys the material.
using UnityEngine;

[RequireComponent(typeof(Camera))]
[AddComponentMenu("")]
public class ImageEffectBase : MonoBehaviour
{
    public Shader shader;

    private Material m_Material;

    protected virtual void Start()
    {
        if (!shader)
            enabled = false;
    }

    protected Material material
    {
        get
        {
            if (m_Material == null)
            {
                m_Material = new Material(shader);
                m_Material.hideFlags = HideFlags.HideAndDontSave;
            }
            return m_Material;
        }
    }

    protected virtual void OnDisable()
    {
        if (m_Material)
            DestroyImmediate(m_Material);
    }
}
