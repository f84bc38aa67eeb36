/*
 * Tile build levels: none, land, then fortress, numbered 0 to 2.
 */
namespace DLL_Common.Enums
{
    public enum TileLevel
    {
        None = 0,
        Land = 1,
        Fortress = 2,
    }
}
