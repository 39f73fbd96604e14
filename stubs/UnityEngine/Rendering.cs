// Stand-in for UnityEngine (Unity's engine): Renderer, MeshRenderer, Material, Texture, Texture2D (state only, nothing drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        Material m_Material;
        bool m_Own;

        /// <summary>
        /// True whenever the renderer is enabled and active, unlike Unity, where isVisible also
        /// needs some camera to see the renderer.
        /// </summary>
        public bool isVisible { get { return enabled && !m_Destroyed && gameObject.activeInHierarchy; } }

        public Material sharedMaterial
        {
            // A renderer with no material gets a new default one here, unlike Unity, where
            // sharedMaterial gives null.
            get { if (m_Material == null) m_Material = new Material(); return m_Material; }
            set { m_Material = value; m_Own = false; }
        }
        // As in Unity, the first use makes this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!m_Own) { m_Material = m_Material == null ? new Material() : new Material(m_Material); m_Own = true; }
                return m_Material;
            }
            set { m_Material = value; m_Own = false; }
        }
        public Material[] materials
        {
            // Only one material slot exists: the getter returns one element and the setter keeps
            // only the first, unlike Unity, which keeps a list of materials.
            get { return new[] { material }; }
            set { material = value != null && value.Length > 0 ? value[0] : null; }
        }

        internal override void CopyFrom(Component src, Dictionary<Object, Object> map)
        {
            var r = (Renderer)src;
            enabled = r.enabled;
            m_Material = r.m_Material;
        }
    }

    public class MeshRenderer : Renderer { }

    public class Material : Object
    {
        readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();

        public Material() { name = "Material"; }
        public Material(Material source)
        {
            name = source.name.EndsWith(" (Instance)") ? source.name : source.name + " (Instance)";
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
            m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
            m_Scales = new Dictionary<string, Vector2>(source.m_Scales);
        }
        internal override Object CloneAsset() { return new Material(this) { name = name + "(Clone)" }; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }
        public Color GetColor(string propertyName)
        {
            Color c;
            return m_Colors.TryGetValue(propertyName, out c) ? c : propertyName == "_Color" ? Color.white : Color.clear;
        }
        public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }
        public Texture GetTexture(string propertyName)
        {
            Texture t;
            return m_Textures.TryGetValue(propertyName, out t) ? t : null;
        }
        public void SetTextureOffset(string propertyName, Vector2 offset) { m_Offsets[propertyName] = offset; }
        public Vector2 GetTextureOffset(string propertyName)
        {
            Vector2 v;
            return m_Offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
        }
        public void SetTextureScale(string propertyName, Vector2 scale) { m_Scales[propertyName] = scale; }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        internal Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
}
