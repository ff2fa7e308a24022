/*
 * Four public fields with no checks; callers set and read each coordinate directly.
 */
namespace Briveto.Madori.Common
{
    /// <summary>
    /// 2点の座標（矢印の両翼の端点など）
    /// </summary>
    public class DoublePoints
    {
        public double pointX1;
        public double pointY1;
        public double pointX2;
        public double pointY2;
    }
}
