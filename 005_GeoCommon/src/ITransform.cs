namespace Geo.Common
{
    /// <summary>
    /// Position and rotation (Euler angles in degrees) of an object, as the shared code reads them.
    /// </summary>
    public interface ITransform
    {
        IVector3 Position { get; }
        IVector3 Rotate { get; }
    }
}
