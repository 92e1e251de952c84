// Stands in for the engine's asset types (Sprite, Texture, Texture2D, AudioClip, Font, Material, Shader, AnimationClip, Mesh, ScriptableObject): blank placeholder objects holding only what callers set.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            // Only the constructor runs here, while the engine would also call Awake and OnEnable
            // on the new object.
            ScriptableObject obj = (ScriptableObject)Activator.CreateInstance(type, true);
            return obj;
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public sealed class Sprite : Object
    {
        private Texture2D m_texture;
        private Rect m_rect;
        private Vector2 m_pivot;

        private Sprite() { }

        public Texture2D texture { get { return m_texture; } }
        public Rect rect { get { return m_rect; } }
        public Vector2 pivot { get { return m_pivot; } }
        /// <summary>
        /// The size is in pixels and centred on the origin, while the engine divides by
        /// pixels-per-unit and offsets the box by the pivot.
        /// </summary>
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(m_rect.width, m_rect.height, 0f)); } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { m_texture = texture, m_rect = rect, m_pivot = pivot };
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            // pixelsPerUnit is ignored here.
            return Create(texture, rect, pivot);
        }
    }

    public sealed class AudioClip : Object
    {
        /// <summary>
        /// Always zero here, while the engine gives the clip's duration in seconds.
        /// </summary>
        public float length { get { return 0f; } }
    }

    /// <summary>A blank font: no glyphs, so its sizes are zero.</summary>
    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }

        public int fontSize { get { return 0; } }
        public int lineHeight { get { return 0; } }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            // Never null here, even for a name no shader has, while the engine returns null for a
            // shader it cannot find.
            return new Shader { name = name };
        }

        public static int PropertyToID(string name) { return MaterialPropertyBlock.property_id(name); }
    }

    public class Material : Object
    {
        private readonly MaterialPropertyBlock m_properties = new MaterialPropertyBlock();

        private Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; m_properties.copy_from(source.m_properties); }

        public Shader shader { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetColor(string name, Color value) { m_properties.SetColor(name, value); }
        public void SetColor(int nameID, Color value) { m_properties.SetColor(nameID, value); }
        public Color GetColor(string name) { return m_properties.GetColor(name); }
        public Color GetColor(int nameID) { return m_properties.GetColor(nameID); }
        public void SetFloat(string name, float value) { m_properties.SetFloat(name, value); }
        public void SetFloat(int nameID, float value) { m_properties.SetFloat(nameID, value); }
        public void SetVector(string name, Vector4 value) { m_properties.SetVector(name, value); }
        public void SetVector(int nameID, Vector4 value) { m_properties.SetVector(nameID, value); }
        public bool HasProperty(string name) { return m_properties.has(MaterialPropertyBlock.property_id(name)); }
        public bool HasProperty(int nameID) { return m_properties.has(nameID); }
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
        public float frameRate { get; set; } = 60f;
    }

    /// <summary>A mesh without vertices (meshes are art); combining keeps one sub-mesh per instance unless merged.</summary>
    public sealed class Mesh : Object
    {
        public int subMeshCount { get; set; }
        public Bounds bounds { get; set; }

        public void CombineMeshes(CombineInstance[] combine) { CombineMeshes(combine, true, true); }
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) { CombineMeshes(combine, mergeSubMeshes, true); }

        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            subMeshCount = mergeSubMeshes ? 1 : combine.Length;
        }

        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
        public void Optimize() { }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
        public Matrix4x4 transform { get; set; }
    }



    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        PingPong = 4,
        Default = 0,
        ClampForever = 8,
        Clamp = 1
    }
}
