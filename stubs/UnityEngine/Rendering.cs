// Stand-in for Unity's UnityEngine.Material, Renderer and SpriteRenderer (plain engine replacement for this project).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Surface settings of a renderer; here its colour.
    /// </summary>
    public class Material : Object
    {
        public Color color = Color.white;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }
    }

    /// <summary>
    /// Draws its object (here nothing). Reading material gives this renderer its own copy of the
    /// shared material, as the engine does.
    /// </summary>
    public class Renderer : Component
    {
        [SerializeField]
        private bool m_Enabled = true;
        [SerializeField]
        private Material m_SharedMaterial;
        [NonSerialized]
        private Material m_Material;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_Material ?? m_SharedMaterial; }
            set
            {
                m_SharedMaterial = value;
                m_Material = null;
            }
        }

        public Material material
        {
            get
            {
                if (m_Material == null)
                {
                    m_Material = m_SharedMaterial != null ? new Material(m_SharedMaterial) : new Material();
                }
                return m_Material;
            }
            set { m_Material = value; }
        }
    }

    /// <summary>
    /// Draws a sprite with a tint.
    /// </summary>
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
