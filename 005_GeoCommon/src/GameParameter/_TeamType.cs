/*
 * Maps a team type through a fixed three-entry table indexed by its integer value; values outside
 * 0 to 2 throw.
 */
namespace Geo.Common.GameParameter
{
    public static class _TeamType
    {
        public static TeamType Match( this TeamType teamType )
        {
            return new[] {
                default( TeamType ),
                TeamType.Blue,
                TeamType.Red,
            }[ (int)teamType ];
        }
    }
}
