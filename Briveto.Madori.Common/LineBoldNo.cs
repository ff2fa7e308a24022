/*
 * Five consecutive integer codes, 1 to 5, for line thickness; none is 0.
 */
using System;

namespace Briveto.Madori.Common
{
    static public class LineBoldNo
    {
        public const Int32 GokuHoso = 1;
        public const Int32 Hoso = 2;
        public const Int32 TyuuFuto = 3;
        public const Int32 Futo = 4;
        public const Int32 GokuFuto = 5;
    }
}
