/*
 * Japanese labels for each LineTypeNo name: solid, dashed, dotted, dash-dot, dash-dot-dot and
 * none.
 */
namespace Briveto.Madori.Common
{
    static public class LineTypeMsg
    {
        public const string Solid = "実線";
        public const string Dash = "破線";
        public const string Dot = "点線";
        public const string Dashed1 = "一点鎖線";
        public const string Dashed2 = "二点鎖線";
        public const string None = "なし";
    }
}
