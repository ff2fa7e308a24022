/*
 * Integer codes 0 to 5 for line types; Drag shares 2 with Dot, so the number alone cannot tell
 * them apart.
 */
using System;

namespace Briveto.Madori.Common
{
    static public class LineTypeNo
    {
        public const Int32 Solid = 0;
        public const Int32 Dash = 1;
        public const Int32 Dot = 2;
        public const Int32 Dashed1 = 3;
        public const Int32 Dashed2 = 4;

        public const Int32 None = 5;
        public const Int32 Drag = 2;
    }
}
