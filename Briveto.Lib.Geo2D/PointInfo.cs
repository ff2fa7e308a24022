/*
 * Holds a 2D point with an integer weight and a list of linked PointInfo entries. The ==, !=, <
 * and > operators compare only the wrapped Geo2DPoint values, while Equals compares only iWeight.
 */
using System;
using System.Collections.Generic;

namespace Briveto.Lib.Geo2D
{
    public class PointInfo
    {
        public Geo2DPoint point;
        public int iWeight { get; set; }
        /// <summary>
        /// Starts as an empty list for each instance, so entries can be added without a null check.
        /// </summary>
        public List<PointInfo> next = new List<PointInfo>();

        public PointInfo()
        {
            this.iWeight = 0;
            this.point = new Geo2DPoint(0.0, 0.0);
        }


        public static Boolean operator ==(PointInfo chkPnt1, PointInfo chkPnt2)
        {
            if (chkPnt1.point == chkPnt2.point) return true;
            return false;
        }

        public static Boolean operator !=(PointInfo chkPnt1, PointInfo chkPnt2)
        {
            return !(chkPnt1 == chkPnt2);
        }
        public static Boolean operator <(PointInfo chkPnt1, PointInfo chkPnt2)
        {
            if (chkPnt1.point < chkPnt2.point) return true;
            return false;
        }

        public static Boolean operator >(PointInfo chkPnt1, PointInfo chkPnt2)
        {
            // Swaps the operands of <, so > follows whatever ordering Geo2DPoint's < operator
            // gives.
            return (chkPnt2 < chkPnt1);
        }

        public override int GetHashCode()
        {
            return (this.iWeight.GetHashCode() ^ this.iWeight.GetHashCode());
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            PointInfo objAsPart = obj as PointInfo;
            // The cast to object makes this a reference null check; the overloaded == above would
            // read point from the null operand.
            if ((object)objAsPart == null) return false;
            else return (this.iWeight == objAsPart.iWeight);
        }
    }
}
