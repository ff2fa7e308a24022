/*
 * Three integer constants holding 0, 1 and 2.
 */
namespace Briveto.Madori.Common
{
    static public class TargetMode
    {
        public const int ABLE = 0;
        public const int IXDEDOR = 1;
        public const int Mz = 2;
    }
}
