namespace Geo.Common.GameParameter
{
    /// <summary>
    /// Return code of an operation response; OK is the one success code.
    /// </summary>
    public enum PhotonReturnCode : short
    {
        OK = 0,
    }
}
