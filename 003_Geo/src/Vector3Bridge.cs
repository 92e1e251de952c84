/*
 * Wraps a UnityEngine.Vector3 in a reference type that adds vector arithmetic, geometric
 * predicates, exact value equality and XML serialization. Arithmetic methods and operators return
 * new instances. The only mutations are the X, Y and Z setters and ReadXml, which replace the
 * wrapped Value. Segment relies on Dot, IsSharpAngle and IsParallel for its distance tests.
 */
using Geo.Common;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;

public class Vector3Bridge : IVector3, System.Xml.Serialization.IXmlSerializable, IVector3Calcratable<Vector3Bridge>
{

    public static float Dot(Vector3Bridge _vec1, Vector3Bridge _vec2)
    {
        return UnityEngine.Vector3.Dot(_vec1.Value, _vec2.Value);
    }

    public static Vector3Bridge Cross(Vector3Bridge _vec1, Vector3Bridge _vec2)
    {
        return new Vector3Bridge(UnityEngine.Vector3.Cross(_vec1.Value, _vec2.Value));
    }

    /// <summary>
    /// True when the angle between the vectors is at most 90 degrees. This includes a right angle
    /// and any zero vector, since the dot product is then 0.
    /// </summary>
    public static bool IsSharpAngle(Vector3Bridge _vec1, Vector3Bridge _vec2)
    {
        return Dot(_vec1, _vec2) >= 0;
    }

    /// <summary>
    /// A zero-length vector has a zero cross product, so it counts as parallel to any vector. The
    /// tolerance grows with both lengths: directions less than about 0.001 rad apart count as parallel.
    /// </summary>
    public static bool IsParallel(Vector3Bridge _vec1, Vector3Bridge _vec2)
    {
        var sqErr = 1e-6f * _vec1.SqrMagnitude * _vec2.SqrMagnitude;

        var cross = Cross(_vec1, _vec2);

        var a = cross.SqrMagnitude;
        // A squared magnitude is never negative, so only a NaN component fails the lower bound.
        // Example: (1,0,0) and (1,0.0005,0) give a = 2.5e-7, which is under sqErr ≈ 1e-6, so they
        // count as parallel.
        return -1e-45f < a && a <= sqErr;
    }


    #region property
    public Vector3Bridge Normalized { get { return new Vector3Bridge(Value.normalized); } }

    #endregion

    #region override

    public override bool Equals(object _obj)
    {
        if (_obj == null) return false;

        var p = _obj as Vector3Bridge;
        // Casting to object tests the reference directly instead of calling the overloaded ==
        // operator.
        if ((System.Object)p == null)
            return false;

        // Components are compared exactly, with no tolerance, the same way the == operator
        // compares them.
        return X == p.X && Y == p.Y && Z == p.Z;
    }

    public override int GetHashCode()
    {
        return X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
    }
    #endregion

    #region default
    public Vector3Bridge()
    {
        Value = new UnityEngine.Vector3();
    }

    public Vector3Bridge(float _x, float _y, float _z)
    {
        Value = new UnityEngine.Vector3(_x, _y, _z);
    }

    public Vector3Bridge(UnityEngine.Vector3 v) : this(v.x, v.y, v.z) { }

    public Vector3Bridge(IVector3 v) : this(v.X, v.Y, v.Z) { }
    #endregion

    #region IVector3

    public float Magnitude { get { return UnityEngine.Mathf.Sqrt(SqrMagnitude); } }

    public float SqrMagnitude { get { return X * X + Y * Y + Z * Z; } }

    /// <summary>
    /// Value returns the Vector3 struct by copy, so a single component cannot be assigned in place;
    /// each setter rebuilds the whole Value.
    /// </summary>
    public float X { get { return Value.x; } set { Value = new UnityEngine.Vector3(value, Value.y, Value.z); } }
    public float Y { get { return Value.y; } set { Value = new UnityEngine.Vector3(Value.x, value, Value.z); } }
    public float Z { get { return Value.z; } set { Value = new UnityEngine.Vector3(Value.x, Value.y, value); } }

    public UnityEngine.Vector3 Value { get; private set; }

    public float[] GetFloats()
    {
        return new float[] { Value.x, Value.y, Value.z };
    }
    #endregion

    #region IXmlSerializable

    public XmlSchema GetSchema()
    {
        return null;
    }
    /// <summary>
    /// Reads child elements named X, Y and Z in exactly that order, the order WriteXml produces.
    /// Value is replaced only after all three have parsed.
    /// </summary>
    public void ReadXml(XmlReader reader)
    {
        reader.ReadStartElement("X");
        var x = reader.ReadContentAsFloat();
        reader.ReadEndElement();
        reader.ReadStartElement("Y");
        var y = reader.ReadContentAsFloat();
        reader.ReadEndElement();
        reader.ReadStartElement("Z");
        var z = reader.ReadContentAsFloat();
        reader.ReadEndElement();

        Value = new UnityEngine.Vector3(x, y, z);
    }
    /// <summary>
    /// XmlConvert writes the floats in culture-independent form, so ReadContentAsFloat can parse
    /// them back.
    /// </summary>
    public void WriteXml(XmlWriter writer)
    {
        writer.WriteStartElement("X");
        writer.WriteString(XmlConvert.ToString(X));
        writer.WriteEndElement();
        writer.WriteStartElement("Y");
        writer.WriteString(XmlConvert.ToString(Y));
        writer.WriteEndElement();
        writer.WriteStartElement("Z");
        writer.WriteString(XmlConvert.ToString(Z));
        writer.WriteEndElement();
    }
    #endregion

    #region IVector3Calcratable

    public float[] ToFloats()
    {
        return GetFloats();
    }

    public Vector3Bridge Add(Vector3Bridge _value)
    {
        return new Vector3Bridge(Value.x + _value.Value.x, Value.y + _value.Value.y, Value.z + _value.Value.z);
    }

    public Vector3Bridge Sub(Vector3Bridge _value)
    {
        return new Vector3Bridge(Value.x - _value.Value.x, Value.y - _value.Value.y, Value.z - _value.Value.z);
    }

    public Vector3Bridge Multiply(float _value)
    {
        return new Vector3Bridge(Value.x * _value, Value.y * _value, Value.z * _value);
    }

    /// <summary>
    /// Division by zero follows float rules and yields infinities or NaN instead of throwing.
    /// </summary>
    public Vector3Bridge Division(float _value)
    {
        return new Vector3Bridge(Value.x / _value, Value.y / _value, Value.z / _value);
    }

    public float Dot(Vector3Bridge _value)
    {
        return UnityEngine.Vector3.Dot(Value, _value.Value);
    }

    public Vector3Bridge Cross(Vector3Bridge _value)
    {
        return new Vector3Bridge(UnityEngine.Vector3.Cross(Value, _value.Value));
    }

    #endregion

    #region operator

    public static Vector3Bridge operator +(Vector3Bridge _lhv, Vector3Bridge _rhv)
    {
        return new Vector3Bridge(_lhv.X + _rhv.X, _lhv.Y + _rhv.Y, _lhv.Z + _rhv.Z);
    }
    public static Vector3Bridge operator -(Vector3Bridge _lhv, Vector3Bridge _rhv)
    {
        return new Vector3Bridge(_lhv.X - _rhv.X, _lhv.Y - _rhv.Y, _lhv.Z - _rhv.Z);
    }
    public static Vector3Bridge operator *(Vector3Bridge _lhv, float _rhv)
    {
        return new Vector3Bridge(_lhv.X * _rhv, _lhv.Y * _rhv, _lhv.Z * _rhv);
    }

    /// <summary>
    /// Lets the scalar come first, as Segment writes t * direction.
    /// </summary>
    public static Vector3Bridge operator *(float _lhv, Vector3Bridge _rhv)
    {
        return _rhv * _lhv;
    }

    public static bool operator ==(Vector3Bridge _lhv, Vector3Bridge _rhv)
    {
        // Two null references are equal through this reference check. The object casts below avoid
        // recursing into this operator.
        if (System.Object.ReferenceEquals(_lhv, _rhv))
            return true;

        if ((object)_lhv == null || (object)_rhv == null)
            return false;

        return _lhv.X == _rhv.X && _lhv.Y == _rhv.Y && _lhv.Z == _rhv.Z;
    }

    public static bool operator !=(Vector3Bridge _lhv, Vector3Bridge _rhv)
    {
        return !(_lhv == _rhv);

    }
    #endregion
}
