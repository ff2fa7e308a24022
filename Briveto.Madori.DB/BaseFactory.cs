/*
 * Maps an element ID read from a file to a new, empty element of the matching class. Each class's
 * parameterless constructor sets its own identity fields, and the element's Load then fills in the
 * data.
 */
namespace Briveto.Madori.DB
{
    /// <summary>
    /// ファイル読込用の要素生成（要素ID BaseDef.FIG_* → 要素クラス）
    /// </summary>
    public class BaseFactory
    {
        /// <summary>
        /// An element ID with no element class throws ArgumentException, which LoadElement
        /// reports as a failed load.
        /// </summary>
        public BaseElement CreateElement(int elemId)
        {
            // Every call returns a new object. Nothing is cached or shared between loads.
            switch (elemId)
            {
                case BaseDef.FIG_LINE:
                    return new BaseLine();
                case BaseDef.FIG_ELLIPSE:
                    return new BaseEllipse();
                case BaseDef.FIG_STRING:
                    return new BaseString();
                case BaseDef.FIG_AREA:
                    return new BaseArea();
                case BaseDef.FIG_LINES:
                    return new BaseLines();
                case BaseDef.FIG_RECT:
                    return new BaseRect();
                case BaseDef.FIG_DIM:
                    return new BaseDimension();
                case BaseDef.FIG_HATCH:
                    return new BaseHatching();
                case BaseDef.FIG_UPPERARC:
                    return new BaseUpperArc();
                case BaseDef.FIG_TRACK:
                    return new BaseTrack();
                case BaseDef.FIG_CORNER:
                    return new BaseCorner();
                case BaseDef.FIG_IMAGE:
                    return new BaseImage();
                case BaseDef.FIG_BACKIMAGE:
                    return new BaseBackgroundImage();
                case BaseDef.FIG_AREAROOM:
                    return new BaseAreaRoom();
                case BaseDef.FIG_LINEARROW:
                    return new BaseLineArrow();
                case BaseDef.FIG_LINESARROW:
                    return new BaseLinesArrow();
                case BaseDef.FIG_POINT:
                    return new BasePoint();
                default:
                    // Any ID not listed above ends here. That includes FIG_GROUP, which
                    // BaseElement.SYMBOL equals, because it has no case in this switch.
                    throw new System.ArgumentException();
            }
        }
    }
}
