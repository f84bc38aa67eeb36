/*
 * Declares a settable integer order and an ePackType for shop packages.
 */
using DLL_Common.Enums;

namespace DLL_Common.Shops
{
    public interface IPackageType
    {
        int PK_Order { get; set; }
        ePackType PackType { get; set; }
    }
}
