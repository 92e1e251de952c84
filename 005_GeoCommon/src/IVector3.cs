namespace Geo.Common
{
    /// <summary>
    /// A 3D vector as the shared code sees it, whatever the side's own vector type is; it reads
    /// and writes itself as X, Y and Z elements.
    /// </summary>
    public interface IVector3 : System.Xml.Serialization.IXmlSerializable
    {
        float X { get; set; }
        float Y { get; set; }
        float Z { get; set; }
        float Magnitude { get; }
        float SqrMagnitude { get; }
        /// <summary>
        /// X, Y and Z in that order.
        /// </summary>
        float[] GetFloats();
        /// <summary>
        /// The same as GetFloats.
        /// </summary>
        float[] ToFloats();
    }

    /// <summary>
    /// Vector arithmetic the geometry code needs; every operation returns a new vector.
    /// </summary>
    public interface IVector3Calcratable<TVec3>
    {
        TVec3 Add(TVec3 _value);
        TVec3 Sub(TVec3 _value);
        TVec3 Multiply(float _value);
        TVec3 Division(float _value);
        float Dot(TVec3 _value);
        TVec3 Cross(TVec3 _value);
    }
}
