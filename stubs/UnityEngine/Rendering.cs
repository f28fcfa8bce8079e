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
    }

    /// <summary>
    /// Draws its object (here nothing). Reading material gives this renderer its own material, as
    /// the engine does.
    /// </summary>
    public class Renderer : Component
    {
        [NonSerialized]
        private Material m_Material;

        public Material material
        {
            get
            {
                if (m_Material == null)
                {
                    m_Material = new Material();
                }
                return m_Material;
            }
        }
    }

    /// <summary>
    /// Draws a sprite with a tint.
    /// </summary>
    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }
}
