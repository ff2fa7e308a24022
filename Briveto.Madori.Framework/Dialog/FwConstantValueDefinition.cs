/*
 * Names the four orientations of the direction mark, numbered 0 (LeftUp) to 3 (RightUp) in
 * declared order.
 */
namespace Briveto.Madori.Framework.Dialog
{
    public static class FwConstantValueDefinition
    {
        /// <summary>
        /// 方位記号の向き（DIRECTION/Type）。並びは方位設定ダイアログの rdoDir1～4
        /// </summary>
        public enum DirectionTypes
        {
            LeftUp,
            LeftDown,
            RightDown,
            RightUp,
        }
    }
}
