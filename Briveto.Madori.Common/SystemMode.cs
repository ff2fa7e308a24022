/*
 * Three modes with implicit values 0, 1 and 2 in declaration order.
 */
namespace Briveto.Madori.Common
{
    public enum SystemMode
    {
        Madori,
        Magazine,
        Admin
    }
}
