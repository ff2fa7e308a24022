/*
 * Models a planar circle, circular arc, ellipse or elliptical arc, chosen by a type code, and
 * offers validation, transforms, intersection, splitting, clipping, area, polyline and
 * bounding-box operations on it. Each field has a defined flag, and GetValidity decides from the
 * type which flags must be set; most computing operations return ERR_FAIL or throw while it is
 * false. Constructors taking values, the transforms, and setters once the shape is complete all
 * finish with CheckCorRange, which builds the bounding box through GetMinMax and rejects shapes
 * beyond the coordinate limits of Geo2DBase. Angles are degrees: for circles and arcs they are
 * directions from the center, while elliptical arc ends are eccentric angles measured from the
 * major axis, which GetEccentricAng, GetPolarCoordinateAng and CalcAngleConvert translate.
 * Clipping chains GetCross, CheckRelation and GetPointByAngle to split the curve at boundary
 * crossings and classify each piece.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections.Generic;
using Briveto.Lib.Geo2D;
namespace Briveto.Lib.Geo2D
{
	/// <summary>
	/// One curve whose fields are read according to m_iCircleType. Circles and arcs use the radius,
	/// and ellipses use the semi-axes and the axis angle. Start and end apply only to the two arc
	/// types.
	/// </summary>
	public class Geo2DCircle : Geo2DBase
	{
        /// <summary>
        /// Holds an enm_CIRCLE_TYPE value cast to int. Constructors and Scale can store a type
        /// other than the one passed in. For example, an arc built with equal start and end becomes
        /// a CIRCLE, and a scaled circle can become an ELLIPSE.
        /// </summary>
        private int m_iCircleType;
        private Geo2DPoint m_centerPoint;
        /// <summary>
        /// Read by CIRCLE and ARC only; the ellipse types read m_dSemimajor and m_dSemiminor
        /// instead.
        /// </summary>
        private double m_dRadius;
        /// <summary>
        /// The constructors, SetSemimajor, SetSemiminor and SetCircleType reject a semimajor
        /// shorter than the semiminor within the EqualDouble tolerance. Equal values are allowed.
        /// </summary>
        private double m_dSemimajor;
        private double m_dSemiminor;
        /// <summary>
        /// Rotation in degrees of the major axis from the x axis, used by the two ellipse types.
        /// </summary>
        private double m_dMajorAxisBevel;
        /// <summary>
        /// The curve runs from start to end and wraps through 0 when end is below start; for
        /// example, 300 to 60 covers 120 degrees. For ARC these are directions from the center. For
        /// ARC_ELLIPSE they are eccentric angles relative to the major axis.
        /// </summary>
        private double m_dStartAngle;
        private double m_dEndAngle;
        /// <summary>
        /// Each flag records whether its field has been set. GetValidity requires a subset that
        /// depends on the type, so a shape can be assembled field by field through the setters,
        /// which skip the range check until the shape is complete.
        /// </summary>
        private bool m_bdefinedType;
        private bool m_bdefinedRad;
        private bool m_bdefinedMaj;
        private bool m_bdefinedMin;
        private bool m_bdefinedAxi;
        private bool m_bdefinedSA;
        private bool m_bdefinedEA;
       
        /// <summary>
        /// Creates an empty shape with no flag set, so GetValidity stays false until setters define
        /// a type and the fields it needs.
        /// </summary>
        public Geo2DCircle()
		{
            m_iCircleType = 0;
            m_centerPoint = new Geo2DPoint(0, 0);
            m_dRadius = 0;
            m_dSemimajor = 0;
            m_dSemiminor = 0;
            m_dMajorAxisBevel = 0;
            m_dStartAngle = 0;
            m_dEndAngle = 0;
            m_bdefinedType = false;
            m_bdefinedRad = false;
            m_bdefinedMaj = false;
            m_bdefinedMin = false;
            m_bdefinedAxi = false;
            m_bdefinedSA = false;
            m_bdefinedEA = false;
        }
		
        /// <summary>
        /// Copies every field and flag from circle and builds the center through new Geo2DPoint.
        /// Splitting and clipping use it to snapshot a scratch shape before changing that shape
        /// again.
        /// </summary>
        public Geo2DCircle(Geo2DCircle circle)
        {
            m_iCircleType = circle.m_iCircleType;
            m_centerPoint = new Geo2DPoint(circle.m_centerPoint);
            m_dRadius = circle.m_dRadius;
            m_dSemimajor = circle.m_dSemimajor;
            m_dSemiminor = circle.m_dSemiminor;
            m_dMajorAxisBevel = circle.m_dMajorAxisBevel;
            m_dStartAngle = circle.m_dStartAngle;
            m_dEndAngle = circle.m_dEndAngle;
            m_bdefinedType = circle.m_bdefinedType;
            m_bdefinedRad = circle.m_bdefinedRad;
            m_bdefinedMaj = circle.m_bdefinedMaj;
            m_bdefinedMin = circle.m_bdefinedMin;
            m_bdefinedAxi = circle.m_bdefinedAxi;
            m_bdefinedSA = circle.m_bdefinedSA;
            m_bdefinedEA = circle.m_bdefinedEA;
        }

        /// <summary>
        /// Full circle shortcut; delegates with the CIRCLE type so the same checks apply.
        /// </summary>
        public Geo2DCircle(Geo2DPoint centerPnt, double dRadius)
            : this(centerPnt, dRadius, (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_CIRCLE)
        {
        }

        /// <summary>
        /// Accepts only the CIRCLE type. An invalid center throws first. A wrong type, a radius not
        /// above zero within tolerance, or a box outside the coordinate limits throws next. The
        /// type and radius flags are set before these checks.
        /// </summary>
        public Geo2DCircle(Geo2DPoint centerPnt, double dRadius, int iCircleType)
        {
            m_iCircleType = iCircleType;
            m_centerPoint = centerPnt;
            m_dRadius = dRadius;
            m_dSemimajor = 0;
            m_dSemiminor = 0;
            m_dMajorAxisBevel = 0;
            m_dStartAngle = 0;
            m_dEndAngle = 0;

            if(!centerPnt.GetValidity())
            {
                throw new Exception("未設定");
            }
            m_bdefinedType = true;
            m_bdefinedRad = true;
			if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_CIRCLE != iCircleType)
            {
                throw new Exception("円種が不正");
            }
			// EqualDouble is used as a signed comparison here: a result of zero or below means the
			// radius is not above zero, so 0 and -1 both throw.
			if (Geo2DBase.EqualDouble(dRadius, 0) <= 0)
            {
                throw new Exception("半径不正");
            }
			// Runs last, after the flags make GetValidity true, so GetMinMax measures the complete
			// circle.
			if ((int)enm_RET.ERR_FAIL == CheckCorRange())
            {
                throw new Exception("範囲外");
            }
        }

		/// <summary>
		/// Builds either an ARC or an ELLIPSE; any other type throws. For ARC, param1 is the
		/// radius, param2 the start and param3 the end. For ELLIPSE, param1 is the semimajor,
		/// param2 the semiminor and param3 the major-axis angle.
		/// </summary>
		public Geo2DCircle(Geo2DPoint centerPnt, double dParam1, double dParam2, double dParam3, int iCircleType)
        {
            m_centerPoint = centerPnt;

            if(!centerPnt.GetValidity()) 
            {
                throw new Exception("未設定");
            }
			if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC == iCircleType)
            {
                m_iCircleType = (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC;
                m_bdefinedType = true;
                m_bdefinedRad = true;
                m_bdefinedSA = true;
                m_bdefinedEA = true;

				// A radius below the coordinate precision is rejected, which covers zero and
				// negative values too.
				if (dParam1 < Geo2DBase.GetCoordinatePrecision())
                {
                    throw new Exception("半径不正");
                }

                m_dRadius = dParam1;
                m_dStartAngle = NormalAngle(dParam2);
                m_dEndAngle = NormalAngle(dParam3);
				// Equal start and end are taken as a full turn, so the shape is stored as a
				// CIRCLE; for example, radius 5 with 90 and 90 gives a full circle of radius 5.
				if ((int)enm_RET.SUCCESS == Geo2DBase.EqualDouble(m_dStartAngle, m_dEndAngle, Geo2DBase.GetAnglePrecision()))
                {
                    m_iCircleType = (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_CIRCLE;
                }

                m_dSemimajor = 0;
                m_dSemiminor = 0;
                m_dMajorAxisBevel = 0;
            }
			else if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ELLIPSE == iCircleType)
            {
                m_iCircleType = (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ELLIPSE;
                m_bdefinedType = true;
                m_bdefinedMaj = true;
                m_bdefinedMin = true;
                m_bdefinedAxi = true;
				if (dParam1 < Geo2DBase.GetCoordinatePrecision() || dParam2 < Geo2DBase.GetCoordinatePrecision())
					{
                    throw new Exception("半径不正");
                    }

				m_dSemimajor = dParam1;
				m_dSemiminor = dParam2;
				// The semimajor must not be shorter than the semiminor. For example, 2 and 3
				// throw, while 3 and 3 pass.
				if (Geo2DBase.EqualDouble(m_dSemimajor, m_dSemiminor) < 0)
				{
					throw new Exception("長軸不正");
				}
				m_dMajorAxisBevel = NormalAngle(dParam3);
				m_dRadius = 0;
				m_dStartAngle = 0;
				m_dEndAngle = 0;
			}
			else
			{
				throw new Exception("円種が不正");
			}
			// Both branches reach here with the flags their type needs already set, so the range
			// check sees a complete shape.
			if ((int)enm_RET.ERR_FAIL == CheckCorRange())
			{
				throw new Exception("範囲外");
			}
		}

		/// <summary>
		/// Builds only an ARC_ELLIPSE; other types throw. The axis angle and both end angles are
		/// normalized before any check.
		/// </summary>
		public Geo2DCircle(Geo2DPoint centerPnt, double dSemimajor, double dSemiminor, double dMajorAxisBevel, double dSAngle, double dEAngle, int iCircleType)
        {
            m_iCircleType = iCircleType;
    		m_centerPoint = centerPnt;
    		m_dRadius = 0;
    		m_dSemimajor = dSemimajor;
    		m_dSemiminor = dSemiminor;
    		m_dMajorAxisBevel = NormalAngle(dMajorAxisBevel);
    		m_dStartAngle = NormalAngle(dSAngle);
    		m_dEndAngle = NormalAngle(dEAngle);
		
            if(!centerPnt.GetValidity()) 
            {
				throw new Exception("未設定");
            }
            m_bdefinedType = true;
            m_bdefinedMaj = true;
            m_bdefinedMin = true;
            m_bdefinedAxi = true;
            m_bdefinedSA = true;
            m_bdefinedEA = true;
            
			if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC_ELLIPSE != iCircleType)
            {
                throw new Exception("円種が異なる");
            }
            if (dSemimajor < Geo2DBase.GetCoordinatePrecision() 
			|| dSemiminor < Geo2DBase.GetCoordinatePrecision())
            {
                throw new Exception("半径不正");
            }
			if (Geo2DBase.EqualDouble(dSemimajor, dSemiminor) < 0)
            {
                throw new Exception("長短不正");
            }
			// The range check runs while the type is still ARC_ELLIPSE, before equal start and end
			// turn the shape into a full ELLIPSE below.
			if ((int)enm_RET.ERR_FAIL == CheckCorRange())
            {
                throw new Exception("範囲外");
            }
			if ((int)enm_RET.SUCCESS == Geo2DBase.EqualDouble(m_dStartAngle, m_dEndAngle, 
			Geo2DBase.GetAnglePrecision()))
            {
                m_iCircleType = (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ELLIPSE;
            }
        }
		
        public int GetCircleType()
        {
    		return m_iCircleType;
        }

		public Geo2DPoint GetCenterPoint()
        {
            return m_centerPoint;
        }

		public double GetRadius()
        {
    		return m_dRadius;
        }

        public double GetSemimajor()
        {
            return m_dSemimajor;
        }

        public double GetSemiminor()
        {
            return m_dSemiminor;
        }

        public double GetMajorAxisBevel()
        {
            return m_dMajorAxisBevel;
        }

        public double GetStartAngle()
        {
            return m_dStartAngle;
        }
        
		public double GetEndAngle()
        {
            return m_dEndAngle;
        }
#region update value function
        /// <summary>
        /// Checks the fields already defined against the new type before switching. For circles and
        /// arcs, a defined negative radius throws. For the ellipse types, defined negative axes or
        /// a semimajor shorter than the semiminor throw. Undefined fields are not checked, so the
        /// type can be set before its values.
        /// </summary>
        public void SetCircleType(int iCircleType)
        {
            switch(iCircleType)
            {
			case (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_CIRCLE:
			case (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC:
				if (Geo2DBase.EqualDouble(m_dRadius, 0) < 0 && m_bdefinedRad == true)
				{
					throw new Exception();
				}
				break;
			case (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ELLIPSE:
			case (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC_ELLIPSE:
				if (Geo2DBase.EqualDouble(m_dSemimajor, 0) < 0 && m_bdefinedMaj == true || Geo2DBase.EqualDouble(m_dSemiminor, 0) < 0 && m_bdefinedMin == true)
				{
					throw new Exception();
				}
				if (Geo2DBase.EqualDouble(m_dSemimajor, m_dSemiminor) < 0 && m_bdefinedMaj == true && m_bdefinedMin == true)
				{
					throw new Exception();
				}
				break;
			default:
				throw new Exception();
            }
            m_iCircleType = iCircleType;
            m_bdefinedType = true;
			// The range check needs a complete shape for GetMinMax, so incomplete shapes skip it.
			// When it fails, the exception comes after the new type has already been stored.
			if (true == GetValidity() && (int)enm_RET.ERR_FAIL == CheckCorRange())
			{
				throw new Exception("範囲外");
			}
		}

		/// <summary>
		/// Rejects an invalid point, stores the new center, then range-checks if the shape is
		/// complete. A failure throws with the new center still stored.
		/// </summary>
		public void SetCenterPoint(Geo2DPoint centerPoint)
		{
			if (!centerPoint.GetValidity())
			{
				throw new Exception("未設定");
			}
			m_centerPoint = centerPoint;
			if (true == GetValidity() && (int)enm_RET.ERR_FAIL == CheckCorRange())
			{
				throw new Exception("範囲外");
			}
		}

		/// <summary>
		/// Only a radius above zero within tolerance is stored; anything else throws before the
		/// field changes.
		/// </summary>
		public void SetRadius(double dRadius)
		{
			if (Geo2DBase.EqualDouble(dRadius, 0) > 0)
			{
				m_dRadius = dRadius;
				m_bdefinedRad = true;
			}
			else
			{
				throw new Exception();
			}
			if (true == GetValidity() && (int)enm_RET.ERR_FAIL == CheckCorRange())
			{
				throw new Exception();
			}
		}

		/// <summary>
		/// Rejects a value not above zero, or one shorter than an already defined semiminor. For
		/// example, with semiminor 3, a semimajor of 2 throws and 3 passes.
		/// </summary>
		public void SetSemimajor(double dSemimajor)
		{
			if (Geo2DBase.EqualDouble(dSemimajor, 0) > 0)
			{
                if (Geo2DBase.EqualDouble(dSemimajor, m_dSemiminor) < 0 && m_bdefinedMin == true)
                {
                    throw new Exception();
                }
				m_dSemimajor = dSemimajor;
				m_bdefinedMaj = true;
			}
			else
			{
				throw new Exception();
			}
			if (true == GetValidity() && (int)enm_RET.ERR_FAIL == CheckCorRange())
			{
				throw new Exception();
			}
		}

		/// <summary>
		/// Mirror of SetSemimajor: the value must be above zero and not longer than an already
		/// defined semimajor.
		/// </summary>
		public void SetSemiminor(double dSemiminor)
		{
			if (Geo2DBase.EqualDouble(dSemiminor, 0) > 0)
			{
                if (Geo2DBase.EqualDouble(m_dSemimajor, dSemiminor) < 0 && m_bdefinedMaj == true)
                {
                    throw new Exception();
                }
				m_dSemiminor = dSemiminor;
				m_bdefinedMin = true;
			}
			else
			{
				throw new Exception();
			}
			if (true == GetValidity() && (int)enm_RET.ERR_FAIL == CheckCorRange())
			{
				throw new Exception();
			}
		}

		/// <summary>
		/// The three angle setters normalize and mark the field defined. They reject no value
		/// themselves, so only the range check can throw.
		/// </summary>
		public void SetMajorAxisBevel(double dMajorAxisBevel)
		{
    		m_dMajorAxisBevel = NormalAngle(dMajorAxisBevel);
    		m_bdefinedAxi = true;
		
			if (true == GetValidity() && (int)enm_RET.ERR_FAIL == CheckCorRange())
			{
				throw new Exception();
			}
		}

		public void SetStartAngle(double dStartAngle)
		{
    		m_dStartAngle = NormalAngle(dStartAngle);
    		m_bdefinedSA = true;
		
			if (true == GetValidity() && (int)enm_RET.ERR_FAIL == CheckCorRange())
			{
				throw new Exception();
			}
		}

		public void SetEndAngle(double dEndAngle)
		{
    		m_dEndAngle = NormalAngle(dEndAngle);
    		m_bdefinedEA = true;
		
			if (true == GetValidity() && (int)enm_RET.ERR_FAIL == CheckCorRange())
			{
				throw new Exception();
			}
		}
#endregion
		
        /// <summary>
        /// True only when the type is defined, the center is valid, and the type's fields are
        /// defined. CIRCLE needs the radius. ARC also needs start and end. ELLIPSE needs both
        /// semi-axes and the axis angle. ARC_ELLIPSE needs those plus start and end. An unknown
        /// type gives false.
        /// </summary>
        public bool GetValidity()
        {
            if(m_bdefinedType == false || m_centerPoint.GetValidity() == false)
            {
                return false;
            }

			if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_CIRCLE == m_iCircleType && m_bdefinedRad == true)
            {
                return true;
            }
			if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC == m_iCircleType && m_bdefinedRad == true && m_bdefinedSA == true && m_bdefinedEA == true)
            {
                return true;
            }
			if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ELLIPSE == m_iCircleType && m_bdefinedMaj == true && m_bdefinedMin == true && m_bdefinedAxi == true)
            {
                return true;
            }
			if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC_ELLIPSE == m_iCircleType && m_bdefinedMaj == true && m_bdefinedMin == true && m_bdefinedAxi == true && m_bdefinedSA == true && m_bdefinedEA == true)
            {
                return true;
            }
			
            return false;
        }

		/// <summary>
		/// Classifies this curve against an area. First it checks the area vertices against the
		/// curve. It then uses GetCross's flag. Finally it probes points along the curve until one
		/// lands on the boundary or reports OBJECT_OUTSIDE. Returns an enm_Geo2DRELATION value, or
		/// ERR_FAIL for invalid input or any exception.
		/// </summary>
		public int CheckRelation(Geo2DArea chkArea)
        {
			try
			{
				if (GetValidity() == false || chkArea.GetValidity() == false)
				{
					return (int)enm_RET.ERR_FAIL;
				}

				List<Geo2DPoint> vecVtxPnt = chkArea.GetVertexes();

				int iRet = (int)enm_Geo2DRELATION.OBJECT_OUTSIDE_NO_CROSS;
              
				int iVtxCount = 0;
				for ( ; iVtxCount < vecVtxPnt.Count; iVtxCount++)
				{
					// Each vertex classifies itself against this curve. A vertex lying on the
					// curve stops the loop; the three cross results mark the outside case as
					// crossing.
					int iVtxCross = vecVtxPnt[iVtxCount].CheckRelation(this);

					if ((int)enm_Geo2DRELATION.AREA_ON_LINE == iVtxCross)
					{
						break;
					}

					if ((int)enm_Geo2DRELATION.AREA_INSIDE_CROSS == iVtxCross 
					|| (int)enm_Geo2DRELATION.AREA_OUTSIDE_VTX_CROSS == iVtxCross 
					|| (int)enm_Geo2DRELATION.AREA_OUTSIDE_LINE_CROSS == iVtxCross)
					{
						iRet = (int)enm_Geo2DRELATION.OBJECT_OUTSIDE_CROSS;
					}
				}
           
				// Reaching the end of the loop means no vertex lay on the curve, so the outside
				// result from the loop is returned as it stands.
				if (iVtxCount == vecVtxPnt.Count)
				{
					return iRet;
				}
           
				iRet = (int)enm_Geo2DRELATION.OBJECT_INSIDE_NO_CROSS;
           
				List<Geo2DPoint> vecCrossPnt = new List<Geo2DPoint>();
				// A GetCross flag of 0 ends the classification as OBJECT_OUTSIDE. A flag of 1
				// makes the result INSIDE_CROSS. Other results keep INSIDE_NO_CROSS.
				int iRetCrossNum = GetCross(chkArea, ref vecCrossPnt);
				if (0 == iRetCrossNum)
				{
					return (int)enm_Geo2DRELATION.OBJECT_OUTSIDE;
				}
              
				if (1 == iRetCrossNum)
				{
					iRet = (int)enm_Geo2DRELATION.OBJECT_INSIDE_CROSS;
				}
              
				// An end that is not above the start is pushed up one turn. A full circle's 0 and
				// 0 become 0 to 360, and an arc 300 to 60 becomes 300 to 420.
				double dStartAngle  = GetStartAngle();
				double dEndAngle = GetEndAngle();
				if (Geo2DBase.EqualDouble(dEndAngle, dStartAngle) <= 0)
				{
					dEndAngle += 360;
				}
              
				// Halves the span toward the start each pass and probes its midpoint, for example
				// 180, 90, 45 for a full circle. It stops at a probe on the boundary or one
				// reporting OBJECT_OUTSIDE; any other result keeps halving.
				while (true)
				{
					double dCAngle = (dStartAngle + dEndAngle) / 2;
					Geo2DPoint circlePnt = new Geo2DPoint(0, 0);
					GetPointByAngle(dCAngle, ref circlePnt);
					int iRelation = circlePnt.CheckRelation(chkArea);
					if ((int)enm_Geo2DRELATION.AREA_ON_LINE == iRelation)
					{
						// A probe on the boundary turns the two inside results into their on-line
						// forms. An OUTSIDE_CROSS style result passes through unchanged.
						if ((int)enm_Geo2DRELATION.OBJECT_INSIDE_CROSS == iRet)
						{
							iRet = (int)enm_Geo2DRELATION.OBJECT_ON_LINE;
						}
						else if ((int)enm_Geo2DRELATION.OBJECT_INSIDE_NO_CROSS == iRet)
						{
							iRet = (int)enm_Geo2DRELATION.OBJECT_ON_LINE_NO_CROSS;
						}
						return iRet;
					}
					else if ((int)enm_Geo2DRELATION.OBJECT_OUTSIDE == iRelation)
					{
						return iRet;
					}
					dEndAngle = dCAngle;
				}
			
			}
			catch (Exception ex)
			{
				// Any exception inside is shown in a message box and turned into ERR_FAIL, the
				// same handling the other int-returning operations use.
				MessageBox.Show(ex.ToString());
				return (int)enm_RET.ERR_FAIL;;
			}
        }
		
        /// <summary>
        /// Collects the crossings of the area's lines with this curve into vecCrossPnt, sorted and
        /// with adjacent duplicates removed. Returns 2 when none were found. Otherwise it returns a
        /// flag of 0 or 1, and CheckRelation treats 0 as the boundary passing through. Returns
        /// ERR_FAIL for invalid input or an exception.
        /// </summary>
        public int GetCross(Geo2DArea area, ref List<Geo2DPoint> vecCrossPnt)
        {
			try
			{
				if (GetValidity() == false || area.GetValidity() == false)
				{
					return (int)enm_RET.ERR_FAIL;
				}
				List<Geo2DLine> vecLines = new List<Geo2DLine>();
				int index, single, value;
				Geo2DPoint basePoint = new Geo2DPoint(0, 0);
				Geo2DPoint secondPoint = new Geo2DPoint(0, 0);
				Geo2DPoint angVector = new Geo2DPoint(0, 0);


				// The output list is cleared first, so callers can pass a reused list.
				vecCrossPnt.Clear();
				// The flag starts at 1 and drops to 0 when an area line's GetCross result is 0, or
				// when a vertex crossing passes through. Once it is 0 the check is skipped for the
				// remaining lines.
				value = 1;
				area.GetLines(ref vecLines);
				int iStartRel, iEndRel;
				for (index = 0; index < vecLines.Count; index++)
				{
					Geo2DLine line;

					List<Geo2DPoint> vecCrossLPnt = new List<Geo2DPoint>();
					line = vecLines[index];
					// Every line's crossings are appended to vecCrossPnt below, whatever happens
					// to the flag.
					int iLinesCross = line.GetCross(this, ref vecCrossLPnt);
					Geo2DLine chkLine = new Geo2DLine(vecLines[index]);

					if (1 == value)
					{
                        if (0 == iLinesCross)
                        {
                            value = 0;
                        }
                        else if (1 == iLinesCross && (vecCrossLPnt[0] == line.GetEndPoint()))
                        {
							int isACross = 0;
							// For the arc types, a vertex crossing that coincides with the arc's
							// own start or end point skips the side test and leaves the flag
							// unchanged.
							if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC == m_iCircleType || (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC_ELLIPSE == m_iCircleType)
							{
								GetPointByAngle(m_dStartAngle, ref basePoint);
								GetPointByAngle(m_dEndAngle, ref secondPoint);
								if (vecCrossLPnt[0] == basePoint || vecCrossLPnt[0] == secondPoint)
								{
									isACross = 1;
								}
							}
							if (0 == isACross)
							{
								// Turning the center 90 degrees about the crossing gives a point
								// off to the side, so chkLine runs from the crossing perpendicular
								// to the direction of the center.
								angVector = new Geo2DPoint(m_centerPoint);
								angVector.Rotate(vecCrossLPnt[0], 90);
								chkLine = new Geo2DLine(vecCrossLPnt[0], angVector);
								int dirStatus = line.CheckDirRelation(chkLine);
								// When the area line is parallel to chkLine, its start point
								// cannot serve as a side reference. A second 90-degree turn then
								// places the reference at the center's mirror image across the
								// crossing, and its side is used instead.
								if ((int)enm_Geo2DRELATION.LINE_SAME_VECTOR == dirStatus || (int)enm_Geo2DRELATION.LINE_OPPOSITE_VECTOR == dirStatus)
								{
									angVector.Rotate(vecCrossLPnt[0], 90);
									iStartRel = angVector.CheckRelation(chkLine);
								}
								else
								{
									iStartRel = line.GetStartPoint().CheckRelation(chkLine);
								}
								iEndRel = vecLines[(index + 1) % vecLines.Count].GetEndPoint().CheckRelation(chkLine);
								if (iStartRel != iEndRel)
								{
									value = 0;
								}
							}
                        }
                    }
					for (single = 0; single < vecCrossLPnt.Count; single++)
					{
						vecCrossPnt.Add(vecCrossLPnt[single]);
					}
				}
				if (vecCrossPnt.Count > 0)
				{
					// Sorting places equal points next to each other, so one pass that removes
					// adjacent repeats drops crossings reported twice at shared vertices. i
					// advances only when nothing was removed, so runs of three or more collapse
					// fully.
					vecCrossPnt.Sort();
					for (int i = 0; i < vecCrossPnt.Count - 1;)
					{
						Geo2DPoint nextPoint;
                        Geo2DPoint firstPoint = vecCrossPnt[i];
                        nextPoint = vecCrossPnt[i + 1];
                        if (firstPoint == nextPoint)
						{
							vecCrossPnt.RemoveAt(i);
						}
						else
						{
							i++;
						}
					}
					return value;
				}
				else
				{
					// 2 means no crossing at all; GetClipCircleByArea treats it as nothing to cut.
					return 2;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return (int)enm_RET.ERR_FAIL;;
			}
        }
		
        /// <summary>
        /// Moves the center in place. When the result leaves the coordinate range, the saved copy
        /// is restored and ERR_FAIL is returned, so a failed move leaves the shape as it was.
        /// </summary>
        public int Move(double dx, double dy)
		{
			try
			{
				if (GetValidity() == false)
				{
					return (int)enm_RET.ERR_FAIL;
				}

				Geo2DPoint backCenterPoint = new Geo2DPoint(m_centerPoint);

				m_centerPoint.Move(dx, dy);
				if ((int)enm_RET.ERR_FAIL == CheckCorRange())
				{
					m_centerPoint = backCenterPoint;
					return (int)enm_RET.ERR_FAIL;
				}

				return (int)enm_RET.SUCCESS;
			
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return (int)enm_RET.ERR_FAIL;;
			}
		}
		
        /// <summary>
        /// Same rollback pattern as Move, with the center moved by a direction and distance instead
        /// of offsets.
        /// </summary>
        public int MoveByAngle(double dAngle, double dDist)
		{
			try
			{
				if (GetValidity() == false)
				{
					return (int)enm_RET.ERR_FAIL;
				}

				Geo2DPoint backCenterPoint = new Geo2DPoint(m_centerPoint);

				m_centerPoint.MoveByAngle(dAngle, dDist);
				if ((int)enm_RET.ERR_FAIL == CheckCorRange())
				{
					m_centerPoint = backCenterPoint;
					return (int)enm_RET.ERR_FAIL;
				}

				return (int)enm_RET.SUCCESS;
			
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return (int)enm_RET.ERR_FAIL;;
			}
		}
        /// <summary>
        /// Turns the shape about basePnt and restores all saved fields if the result leaves the
        /// coordinate range. For example, an arc from 30 to 90 turned by 45 becomes 75 to 135
        /// around the rotated center.
        /// </summary>
        public int Rotate(Geo2DPoint basePnt, double dAngle)
		{
			try
			{

				if (GetValidity() == false || basePnt.GetValidity() == false)
				{
					return (int)enm_RET.ERR_FAIL;
				}

				Geo2DPoint backCenterPoint = new Geo2DPoint(m_centerPoint);
				double backStartAngle = m_dStartAngle;
				double backEndAngle = m_dEndAngle;
				double backMajorAxisBevel = m_dMajorAxisBevel;

				m_centerPoint.Rotate(basePnt, dAngle);

				// Circle arc ends are absolute directions, so they turn with the shape. The
				// ellipse types keep their ends relative to the major axis, so only the axis angle
				// changes.
				if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC == m_iCircleType)
				{
					m_dStartAngle = NormalAngle(m_dStartAngle + dAngle);
					m_dEndAngle = NormalAngle(m_dEndAngle + dAngle);
				}
				else if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ELLIPSE == m_iCircleType 
				|| (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC_ELLIPSE == m_iCircleType)
				{
					m_dMajorAxisBevel = NormalAngle(m_dMajorAxisBevel + dAngle);
				}

				if ((int)enm_RET.ERR_FAIL == CheckCorRange())
				{
					m_centerPoint = backCenterPoint;
					m_dStartAngle = backStartAngle;
					m_dEndAngle = backEndAngle;
					m_dMajorAxisBevel = backMajorAxisBevel;
					return (int)enm_RET.ERR_FAIL;
				}

				return (int)enm_RET.SUCCESS;
			
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return (int)enm_RET.ERR_FAIL;;
			}
		}
		
        /// <summary>
        /// Reflects the shape across the line and restores the saved fields if the result leaves
        /// the coordinate range.
        /// </summary>
        public int Mirror(Geo2DLine line)
		{
			try
			{
				if (GetValidity() == false || line.GetValidity() == false)
				{
					return (int)enm_RET.ERR_FAIL;
				}

				double dLineAngle = 0;
				Geo2DPoint backCenterPoint = new Geo2DPoint(m_centerPoint);
				double backStartAngle = m_dStartAngle;
				double backEndAngle = m_dEndAngle;
				double backMajorAxisBevel = m_dMajorAxisBevel;

				m_centerPoint.Mirror(line);


				// dLineAngle is the direction of the mirror line, from its start point toward its
				// end point.
				line.GetStartPoint().Get2PointAngle(line.GetEndPoint(), ref dLineAngle);
				if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC == m_iCircleType)
				{
					// Reflecting across a line at angle L maps a direction θ to 2L minus θ and
					// reverses the direction of travel, so the new start comes from the old end.
					// With L 90, an arc from 30 to 90 becomes 90 to 150.
					m_dStartAngle = NormalAngle(2 * dLineAngle - m_dEndAngle);
					// Uses backStartAngle because m_dStartAngle was already overwritten on the
					// line above.
					m_dEndAngle = NormalAngle(2 * dLineAngle - backStartAngle);
				}
				else if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC_ELLIPSE == m_iCircleType)
				{
					// Elliptical arc ends are measured from the major axis, which is mirrored
					// below. Relative to that axis each end is negated, and start and end trade
					// places.
					m_dStartAngle = NormalAngle(360 - m_dEndAngle);
					m_dEndAngle = NormalAngle(360 - backStartAngle);
				}
				if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ELLIPSE == m_iCircleType 
				|| (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC_ELLIPSE == m_iCircleType)
				{
					m_dMajorAxisBevel = NormalAngle(2 * dLineAngle - m_dMajorAxisBevel);
				}

				if ((int)enm_RET.ERR_FAIL == CheckCorRange())
				{
					m_centerPoint = backCenterPoint;
					m_dStartAngle = backStartAngle;
					m_dEndAngle = backEndAngle;
					m_dMajorAxisBevel = backMajorAxisBevel;
					return (int)enm_RET.ERR_FAIL;
				}

				return (int)enm_RET.SUCCESS;
			
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return (int)enm_RET.ERR_FAIL;;
			}
		}
		
        /// <summary>
        /// Scales by one factor about basePnt. A factor whose size is outside SCALE_MIN to
        /// SCALE_MAX is refused before any field changes.
        /// </summary>
        public int Scale(Geo2DPoint basePnt, double dScale)
        {
			try
			{
				if (GetValidity() == false || basePnt.GetValidity() == false)
				{
					return (int)enm_RET.ERR_FAIL;
				}

				if ( (Math.Abs(dScale) < SCALE_MIN) || (Math.Abs(dScale) > SCALE_MAX))
				{
					return (int)enm_RET.ERR_FAIL;
				}
            
				m_centerPoint.Scale(basePnt, dScale);
				switch(m_iCircleType)
				{
				case (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_CIRCLE:
					m_dRadius *= Math.Abs(dScale);
					break;

				case (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC:
					m_dRadius *= Math.Abs(dScale);
					// A negative factor is a point reflection through basePnt, the same as a half
					// turn. For example, factor -2 on a radius 1 arc from 0 to 90 gives radius 2
					// and angles 180 to 270.
					if (Geo2DBase.EqualDouble(dScale, 0) < 0)
					{
						m_dStartAngle = NormalAngle(m_dStartAngle + 180);
						m_dEndAngle = NormalAngle(m_dEndAngle + 180);
					}
					break;

				case (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ELLIPSE:
				case (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC_ELLIPSE:
					m_dSemimajor *= Math.Abs(dScale);
					m_dSemiminor *= Math.Abs(dScale);
					if (Geo2DBase.EqualDouble(dScale, 0) < 0)
					{
						m_dMajorAxisBevel = NormalAngle(m_dMajorAxisBevel + 180);
					}
					break;
            	default:
					return (int)enm_RET.ERR_FAIL;
				}
				if ((int)enm_RET.ERR_FAIL == CheckCorRange())
				{
					return (int)enm_RET.ERR_FAIL;
				}
            
				return (int)enm_RET.SUCCESS;
			
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return (int)enm_RET.ERR_FAIL;;
			}
        }
		
        /// <summary>
        /// Scales x and y separately about basePnt, which can turn a circle into an ellipse or
        /// back. It samples the curve at angles 0 and 90, plus the arc ends, scales those points
        /// with the center, and rebuilds the axes and angles from the moved points.
        /// </summary>
        public int Scale(Geo2DPoint basePnt, double dScaleX, double dScaleY)
        {
			try
			{
				if (GetValidity() == false || basePnt.GetValidity() == false)
				{
					return (int)enm_RET.ERR_FAIL;
				}
				if ((SCALE_MIN > Math.Abs(dScaleX)) || (SCALE_MAX < Math.Abs(dScaleX)))
				{
					return (int)enm_RET.ERR_FAIL;
				}
				if ((SCALE_MIN > Math.Abs(dScaleY)) || (SCALE_MAX < Math.Abs(dScaleY)))
				{
					return (int)enm_RET.ERR_FAIL;
				}
            
				Geo2DPoint p1 = new Geo2DPoint();
				Geo2DPoint p2 = new Geo2DPoint();
				Geo2DPoint p3 = new Geo2DPoint();
				Geo2DPoint p4 = new Geo2DPoint();
            
				// For circles, angles 0 and 90 give the radius points along x and y. For ellipses,
				// GetPointByAngle reads them as eccentric angles, which gives the major and minor
				// axis ends.
				int iRet = GetPointByAngle(0, ref p1);
				int iRet2 = GetPointByAngle(90, ref p2);
				if ((int)enm_RET.ERR_FAIL == iRet || (int)enm_RET.ERR_FAIL == iRet2)
				{
					throw new Exception("");
				}
            
				if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC == m_iCircleType || (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC_ELLIPSE == m_iCircleType)
				{
					iRet = GetPointByAngle(m_dStartAngle, ref p3);
					iRet2 = GetPointByAngle(m_dEndAngle, ref p4);
					if ((int)enm_RET.ERR_FAIL == iRet || (int)enm_RET.ERR_FAIL == iRet2)
					{
						throw new Exception("");
					}
				}
            
				// The center and all sample points go through the same scaling, so their new
				// distances give the new axes.
				m_centerPoint.Scale(basePnt, dScaleX, dScaleY);
            
            	iRet = p1.Scale(basePnt, dScaleX, dScaleY);
				iRet2 = p2.Scale(basePnt, dScaleX, dScaleY);
				if ((int)enm_RET.ERR_FAIL == iRet || (int)enm_RET.ERR_FAIL == iRet2)
				{
					throw new Exception("");
				}
            
				if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC == m_iCircleType || (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC_ELLIPSE == m_iCircleType)
				{
					iRet = p3.Scale(basePnt, dScaleX, dScaleY);
					iRet2 = p4.Scale(basePnt, dScaleX, dScaleY);
					if ((int)enm_RET.ERR_FAIL == iRet || (int)enm_RET.ERR_FAIL == iRet2)
					{
						throw new Exception("");
					}
				}
            
				double dDist1 = 0;
				double dDist2 = 0;
				m_centerPoint.GetDistant(p1, ref dDist1);
				m_centerPoint.GetDistant(p2, ref dDist2);
            
            	int iRetEqualType;
				// The longer distance becomes the semimajor and its direction the axis angle. For
				// example, a unit circle at the origin scaled by 2 and 1 from the origin moves
				// (1,0) to (2,0) and leaves (0,1), giving axes 2 and 1 at angle 0. Equal distances
				// give a circle.
				int isFlip = Geo2DBase.EqualDouble(dDist1, dDist2);
				if (isFlip > 0)
				{
					iRetEqualType = (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ELLIPSE;
					m_dSemimajor = dDist1;
					m_dSemiminor = dDist2;
					m_centerPoint.Get2PointAngle(p1, ref m_dMajorAxisBevel);
					m_bdefinedMaj = true;
					m_bdefinedMin = true;
					m_bdefinedAxi = true;
				}
				else if (isFlip < 0)
				{
					iRetEqualType = (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ELLIPSE;
					m_dSemimajor = dDist2;
					m_dSemiminor = dDist1;
					m_centerPoint.Get2PointAngle(p2, ref m_dMajorAxisBevel);
					m_bdefinedMaj = true;
					m_bdefinedMin = true;
					m_bdefinedAxi = true;
				}
				else
				{
					iRetEqualType = (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_CIRCLE;
					m_dRadius = dDist1;
					m_bdefinedRad = true;
					m_dMajorAxisBevel = 0;
				}
				if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC == m_iCircleType || (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC_ELLIPSE == m_iCircleType)
				{
					if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_CIRCLE == iRetEqualType)
					{
						iRetEqualType = (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC;
					}
					else if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ELLIPSE == iRetEqualType)
					{
						iRetEqualType = (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC_ELLIPSE;
					}

					double t1 = 0;
					double t2 = 0;
				
					m_centerPoint.Get2PointAngle(p3, ref t1);
					m_centerPoint.Get2PointAngle(p4, ref t2);
					// Exactly one negative factor mirrors the shape and reverses its direction of
					// travel. That shows as a negative product of the two signs, so start and end
					// are swapped.
					if (Geo2DBase.EqualDouble(dScaleX, 0) * Geo2DBase.EqualDouble(dScaleY, 0) < 0)
					{
						double dSwap = t1;
						t1 = t2;
						t2 = dSwap;
					}
					// End directions are taken relative to the new axis angle. That angle is 0
					// when the result is circular, so circle arcs get absolute angles.
					m_dStartAngle = NormalAngle(t1 - m_dMajorAxisBevel);
					m_dEndAngle = NormalAngle(t2 - m_dMajorAxisBevel);
					if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC_ELLIPSE == iRetEqualType)
					{
						// For an elliptical arc, the polar angles of the scaled ends become
						// eccentric angles through the ratio semimajor over semiminor, the same
						// conversion GetEccentricAng uses.
						m_dStartAngle = CalcAngleConvert(m_dStartAngle, m_dSemimajor / m_dSemiminor);
						m_dEndAngle = CalcAngleConvert(m_dEndAngle, m_dSemimajor / m_dSemiminor);
					}
				}
				// The type is stored only after every field has been recomputed; an arc input
				// stays one of the arc types.
				m_iCircleType = iRetEqualType;
				if ((int)enm_RET.ERR_FAIL == CheckCorRange())
				{
					return (int)enm_RET.ERR_FAIL;
				}
            
				return (int)enm_RET.SUCCESS;
			
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return (int)enm_RET.ERR_FAIL;;
			}
        }
        /// <summary>
        /// Compares only the fields the type uses, with EqualDouble tolerance, and uses the angle
        /// precision for angles. Different types are never equal, and neither is any pair with an
        /// invalid shape, so an invalid shape is not equal even to itself. Both operands are
        /// dereferenced directly, so a null operand throws NullReferenceException.
        /// </summary>
        public static bool operator== (Geo2DCircle chkCircle1, Geo2DCircle chkCircle2)
		{
            if (!chkCircle1.GetValidity() || !chkCircle2.GetValidity())
            {
                return false;
            }

			if (chkCircle2.GetCircleType() != chkCircle1.m_iCircleType)
			{
				return false;
			}

			if (!(chkCircle2.GetCenterPoint() == chkCircle1.m_centerPoint))
			{
				return false;
			}

			switch(chkCircle1.m_iCircleType)
			{
			case (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_CIRCLE:
				if ((int)enm_RET.SUCCESS != Geo2DBase.EqualDouble(chkCircle1.m_dRadius, chkCircle2.GetRadius()))
				{
					return false;
				}
				break;

			case (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC:
				if ((int)enm_RET.SUCCESS != Geo2DBase.EqualDouble(chkCircle1.m_dRadius, chkCircle2.GetRadius()))
				{
					return false;
				}
				if ((int)enm_RET.SUCCESS != Geo2DBase.EqualDouble(chkCircle1.m_dStartAngle, chkCircle2.GetStartAngle(), Geo2DBase.GetAnglePrecision()))
				{
					return false;
				}
				if ((int)enm_RET.SUCCESS != Geo2DBase.EqualDouble(chkCircle1.m_dEndAngle, chkCircle2.GetEndAngle(), Geo2DBase.GetAnglePrecision()))
				{
					return false;
				}
				break;

			case (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ELLIPSE:
				if ((int)enm_RET.SUCCESS != Geo2DBase.EqualDouble(chkCircle1.m_dSemimajor, chkCircle2.GetSemimajor()))
				{
					return false;
				}
				if ((int)enm_RET.SUCCESS != Geo2DBase.EqualDouble(chkCircle1.m_dSemiminor, chkCircle2.GetSemiminor()))
				{
					return false;
				}
				if ((int)enm_RET.SUCCESS != Geo2DBase.EqualDouble(chkCircle1.m_dMajorAxisBevel, chkCircle2.GetMajorAxisBevel(), Geo2DBase.GetAnglePrecision()))
				{
					return false;
				}
				break;

			case (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC_ELLIPSE:
				if ((int)enm_RET.SUCCESS != Geo2DBase.EqualDouble(chkCircle1.m_dSemimajor, chkCircle2.GetSemimajor()))
				{
					return false;
				}
				if ((int)enm_RET.SUCCESS != Geo2DBase.EqualDouble(chkCircle1.m_dSemiminor, chkCircle2.GetSemiminor()))
				{
					return false;
				}
				if ((int)enm_RET.SUCCESS != Geo2DBase.EqualDouble(chkCircle1.m_dMajorAxisBevel, chkCircle2.GetMajorAxisBevel(), Geo2DBase.GetAnglePrecision()))
				{
					return false;
				}
				if ((int)enm_RET.SUCCESS != Geo2DBase.EqualDouble(chkCircle1.m_dStartAngle, chkCircle2.GetStartAngle(), Geo2DBase.GetAnglePrecision()))
				{
					return false;
				}
				if ((int)enm_RET.SUCCESS != Geo2DBase.EqualDouble(chkCircle1.m_dEndAngle, chkCircle2.GetEndAngle(), Geo2DBase.GetAnglePrecision()))
				{
					return false;
				}
				break;

			default:
				return false;
			}
			return true;
		}

			
		public static bool operator !=(Geo2DCircle chkCircle1, Geo2DCircle chkCircle2)   // not-equal
		{
			return !(chkCircle1 == chkCircle2);
		}

		/// <summary>
		/// Compares type, center and the exact radius, with no tolerance. These are the same three
		/// fields GetHashCode combines, so objects equal here also hash equal. Invalid shapes are
		/// never equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			// 型失敗時はnullが入るのでnullチェック
			if (null == obj)
			{
				return false;
			}
			Geo2DCircle circle = obj as Geo2DCircle;
			// The cast to object keeps this null test from calling the overloaded operator==,
			// which would dereference the null.
			if ((object)circle == null)
			{
				return false;
			}
			
			// 未入力のチェック
			if (GetValidity() == false || circle.GetValidity() == false)
			{
				return false;
			}

			// 値の比較を実装
			return (m_iCircleType == circle.m_iCircleType &&
				m_centerPoint == circle.m_centerPoint &&
				m_dRadius == circle.m_dRadius);
		}
		
		/// <summary>
		/// XOR of the hashes of the three fields that Equals compares.
		/// </summary>
		public override int GetHashCode()
		{
			// 独自ハッシュ実装
			// 各フィールドのハッシュ値から独自処理で求める
			return m_iCircleType.GetHashCode() ^ m_centerPoint.GetHashCode() ^ m_dRadius.GetHashCode();
		}


		/// <summary>
		/// Splits this curve where the line crosses it and returns the pieces as arcs in
		/// vecCutCircles. Full circles and ellipses need exactly two crossings. Arcs can be cut by
		/// one or two. Returns SUCCESS when any piece was produced, NO_CROSS otherwise, and
		/// ERR_FAIL on invalid input or any exception.
		/// </summary>
		public int GetCutCircleByLine(Geo2DLine line, ref List<Geo2DCircle> vecCutCircles)
		{
			try
			{
				if (GetValidity() == false || line.GetValidity() == false)
				{
					return (int)enm_RET.ERR_FAIL;
				}

				List<Geo2DPoint> vecCrossPnt = new List<Geo2DPoint>();
				// splitCircle is a scratch shape reused for every piece, and each finished piece
				// is stored as a copy so later setter calls do not change it. Its placeholder
				// center and radius are overwritten before use.
				Geo2DCircle splitCircle = new Geo2DCircle(new Geo2DPoint(0 , 0), 1000);
				double circleAngle = 0;
				double circleAngle2 = 0;
				double lCAngle = 0;
				double lCAngle2 = 0;

				vecCutCircles.Clear();
				line.GetCross(this, ref vecCrossPnt);
				if (0 == vecCrossPnt.Count)
				{
					return (int)enm_RET.NO_CROSS;
				}
            
				switch (m_iCircleType)
				{
                case (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_CIRCLE:
					// A full circle is split into two complementary arcs. For example, crossings
					// at 30 and 150 degrees give the arcs 30 to 150 and 150 to 30.
					if (2 != vecCrossPnt.Count)
					{
						return (int)enm_RET.NO_CROSS;
					}
                    
					splitCircle.SetCircleType((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC);
					splitCircle.SetCenterPoint(m_centerPoint);
					splitCircle.SetRadius(m_dRadius);
                    
					m_centerPoint.Get2PointAngle(vecCrossPnt[0], ref circleAngle);
					splitCircle.SetStartAngle(circleAngle);
					m_centerPoint.Get2PointAngle(vecCrossPnt[1], ref circleAngle2);
					splitCircle.SetEndAngle(circleAngle2);
					vecCutCircles.Add(new Geo2DCircle(splitCircle));
					splitCircle.SetStartAngle(circleAngle2);
					splitCircle.SetEndAngle(circleAngle);
					vecCutCircles.Add(new Geo2DCircle(splitCircle));
					break;
                    
				case (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC:
					m_centerPoint.Get2PointAngle(vecCrossPnt[0], ref lCAngle);
					// Both crossing angles are lifted above the start and ordered along the arc,
					// with the points swapped to match. For example, arc 300 to 60 with crossings
					// at 10 and 350 lifts 10 to 370, orders them 350 then 370, and normalizes them
					// back to 350 and 10.
					if ((vecCrossPnt.Count == 2))
					{
						m_centerPoint.Get2PointAngle(vecCrossPnt[1], ref lCAngle2);
						if (Geo2DBase.EqualDouble(lCAngle, m_dStartAngle) < 0)
						{
							lCAngle += 360;
						}
						if (Geo2DBase.EqualDouble(lCAngle2, m_dStartAngle) < 0)
						{
							lCAngle2 += 360;
						}
						if (lCAngle2 < lCAngle)
						{
							double dSwap = lCAngle2;
							lCAngle2 = NormalAngle(lCAngle);
							lCAngle = NormalAngle(dSwap);
							Geo2DPoint ptSwap = new Geo2DPoint(0 , 0);
							ptSwap = vecCrossPnt[0];
							vecCrossPnt[0] = vecCrossPnt[1];
							vecCrossPnt[1] = ptSwap;
						}
						else
						{
							lCAngle = NormalAngle(lCAngle);
							lCAngle2 = NormalAngle(lCAngle2);
						}
					}
					splitCircle.SetCircleType((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC);
					splitCircle.SetCenterPoint(m_centerPoint);
					splitCircle.SetRadius(m_dRadius);
					splitCircle.SetStartAngle(m_dStartAngle);
					// Up to three pieces are produced: start to first crossing, first to second,
					// and second to end. A crossing that equals an arc end is skipped, so no
					// zero-length piece appears. In the example above the pieces are 300 to 350,
					// 350 to 10 and 10 to 60.
					if ((int)enm_RET.SUCCESS != Geo2DBase.EqualDouble(lCAngle, NormalAngle(m_dStartAngle), Geo2DBase.GetAnglePrecision()) 
					&& (int)enm_RET.SUCCESS != Geo2DBase.EqualDouble(lCAngle, NormalAngle(m_dEndAngle), Geo2DBase.GetAnglePrecision()))
					{
						splitCircle.SetEndAngle(lCAngle);
						vecCutCircles.Add(new Geo2DCircle(splitCircle));
						splitCircle.SetStartAngle(lCAngle);
					}
					if (vecCrossPnt.Count == 2 && (int)enm_RET.SUCCESS != Geo2DBase.EqualDouble(lCAngle2, m_dEndAngle, Geo2DBase.GetAnglePrecision()))
					{
						splitCircle.SetEndAngle(lCAngle2);
						vecCutCircles.Add(new Geo2DCircle(splitCircle));
						splitCircle.SetStartAngle(lCAngle2);
					}
					// splitCircle's start moves only when a piece was produced. If it is
					// unchanged, no crossing lay inside the arc and no closing piece is added.
					if ((int)enm_RET.SUCCESS != Geo2DBase.EqualDouble(splitCircle.GetStartAngle(), m_dStartAngle, Geo2DBase.GetAnglePrecision()))
					{
						splitCircle.SetEndAngle(m_dEndAngle);
						vecCutCircles.Add(new Geo2DCircle(splitCircle));
					}
					break;
                    
				case (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ELLIPSE:
					if (2 != vecCrossPnt.Count)
					{
						return (int)enm_RET.NO_CROSS;
					}
					splitCircle.SetCenterPoint(m_centerPoint);
					splitCircle.SetSemimajor(m_dSemimajor);
					splitCircle.SetSemiminor(m_dSemiminor);
					splitCircle.SetMajorAxisBevel(m_dMajorAxisBevel);
					splitCircle.SetCircleType((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC_ELLIPSE);
					m_centerPoint.Get2PointAngle(vecCrossPnt[0], ref circleAngle);
					// Crossing directions are taken relative to the major axis and turned into
					// eccentric angles, the form ARC_ELLIPSE stores.
					circleAngle = GetEccentricAng(NormalAngle(circleAngle - m_dMajorAxisBevel));
					splitCircle.SetStartAngle(circleAngle);
					m_centerPoint.Get2PointAngle(vecCrossPnt[1], ref circleAngle2);
					circleAngle2 = GetEccentricAng(NormalAngle(circleAngle2 - m_dMajorAxisBevel));
					splitCircle.SetEndAngle(circleAngle2);
					vecCutCircles.Add(new Geo2DCircle(splitCircle));
					splitCircle.SetStartAngle(circleAngle2);
					splitCircle.SetEndAngle(circleAngle);
					vecCutCircles.Add(new Geo2DCircle(splitCircle));
					break;
                
				case (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC_ELLIPSE:
					// Same ordering and three-piece scheme as the ARC case, with crossing angles
					// first made relative to the major axis and eccentric.
					m_centerPoint.Get2PointAngle(vecCrossPnt[0], ref lCAngle);
					lCAngle -= m_dMajorAxisBevel;
					lCAngle = GetEccentricAng(lCAngle);
					if ((vecCrossPnt.Count == 2))
					{
						m_centerPoint.Get2PointAngle(vecCrossPnt[1], ref lCAngle2);
						lCAngle2 -= m_dMajorAxisBevel;
						lCAngle2 = GetEccentricAng(lCAngle2);
						if (Geo2DBase.EqualDouble(lCAngle, m_dStartAngle) < 0)
						{
							lCAngle += 360;
						}
						if (Geo2DBase.EqualDouble(lCAngle2, m_dStartAngle) < 0)
						{
							lCAngle2 += 360;
						}
						if (lCAngle2 < lCAngle)
						{
							double dSwap = lCAngle2;
							lCAngle2 = NormalAngle(lCAngle);
							lCAngle = NormalAngle(dSwap);
							Geo2DPoint ptSwap = new Geo2DPoint(0 , 0);
							ptSwap = vecCrossPnt[0];
							vecCrossPnt[0] = vecCrossPnt[1];
							vecCrossPnt[1] = ptSwap;
						}
						else
						{
							lCAngle = NormalAngle(lCAngle);
							lCAngle2 = NormalAngle(lCAngle2);
						}
					}
					splitCircle.SetCenterPoint(m_centerPoint);
					splitCircle.SetSemimajor(m_dSemimajor);
					splitCircle.SetSemiminor(m_dSemiminor);
					splitCircle.SetMajorAxisBevel(m_dMajorAxisBevel);
					splitCircle.SetStartAngle(m_dStartAngle);
					splitCircle.SetCircleType((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC_ELLIPSE);
					if ((int)enm_RET.SUCCESS != Geo2DBase.EqualDouble(lCAngle, NormalAngle(m_dStartAngle), 
					Geo2DBase.GetAnglePrecision()) 
					&& (int)enm_RET.SUCCESS != Geo2DBase.EqualDouble(lCAngle, NormalAngle(m_dEndAngle), 
					Geo2DBase.GetAnglePrecision()))
					{
						splitCircle.SetEndAngle(lCAngle);
						vecCutCircles.Add(new Geo2DCircle(splitCircle));
						splitCircle.SetStartAngle(lCAngle);
					}
					if (vecCrossPnt.Count == 2 && (int)enm_RET.SUCCESS != Geo2DBase.EqualDouble(lCAngle2, m_dEndAngle, 
					Geo2DBase.GetAnglePrecision()))
					{
						splitCircle.SetEndAngle(lCAngle2);
						vecCutCircles.Add(new Geo2DCircle(splitCircle));
						splitCircle.SetStartAngle(lCAngle2);
					}
					if ((int)enm_RET.SUCCESS != Geo2DBase.EqualDouble(splitCircle.GetStartAngle(), m_dStartAngle, 
					Geo2DBase.GetAnglePrecision()))
					{
						splitCircle.SetEndAngle(m_dEndAngle);
						vecCutCircles.Add(new Geo2DCircle(splitCircle));
					}
					break;
                    
				default:
                    return (int)enm_RET.NO_CROSS;
                }
                
                // Crossings that only fell on the arc's own ends produce no piece, so the result
                // is NO_CROSS.
                if (vecCutCircles.Count > 0)
                {
                    return (int)enm_RET.SUCCESS;
                }
                return (int)enm_RET.NO_CROSS;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return (int)enm_RET.ERR_FAIL;;
			}
		}
        
		/// <summary>
		/// Keeps the parts of the curve inside the area when iInsideFlg is 1, and otherwise the
		/// parts on the boundary or outside, writing them to vecClipCircles. Returns 1 when the
		/// whole shape is kept uncut, SUCCESS after cutting or when nothing is kept, and ERR_FAIL
		/// on failure.
		/// </summary>
		public int GetClipCircleByArea(int iInsideFlg, Geo2DArea area, ref List<Geo2DCircle> vecClipCircles)
		{
			try
			{
				if (GetValidity() == false || area.GetValidity() == false)
				{
					return (int)enm_RET.ERR_FAIL;
				}

				List<Geo2DPoint> vecCrossPnt = new List<Geo2DPoint>();
                vecClipCircles.Clear();
                
				int iRet = GetCross(area, ref vecCrossPnt);
				if ((int)enm_RET.ERR_FAIL == iRet)
				{
					return (int)enm_RET.ERR_FAIL;
				}

				// CheckRelation gives OBJECT_OUTSIDE only when its own GetCross call returned 0.
				// That is the only case in which cut angles are collected below.
				int iAreaInCir = CheckRelation(area);

				int iDoCut = 1;

				if (2 == iRet || 0 == vecCrossPnt.Count)
				{
					iDoCut = 0;
				}

				// A single crossing cannot split a closed circle or ellipse into two pieces.
				if (1 == vecCrossPnt.Count)
				{
					if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_CIRCLE == m_iCircleType 
					|| (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ELLIPSE == m_iCircleType)
					{
						iDoCut = 0;
					}
                }

				List<double> vecCutAngle = new List<double>();
                
				if ((int)enm_Geo2DRELATION.OBJECT_OUTSIDE == iAreaInCir)
				{
					for (int i = 0; i < vecCrossPnt.Count; i++)
					{
						double circleAngle = 0;
						m_centerPoint.Get2PointAngle(vecCrossPnt[i], ref circleAngle);
						// Each crossing becomes an angle in the curve's own terms. For ellipses it
						// is taken relative to the major axis and made eccentric. For arcs it is
						// lifted above the start; for example, start 300 and a crossing at 10
						// gives 370.
						if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ELLIPSE == m_iCircleType 
						|| (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC_ELLIPSE == m_iCircleType)
						{
							circleAngle -= m_dMajorAxisBevel;
						}
						circleAngle = NormalAngle(circleAngle);
						if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ELLIPSE == m_iCircleType 
						|| (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC_ELLIPSE == m_iCircleType)
						{
							circleAngle = GetEccentricAng(circleAngle);
						}
						if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC == m_iCircleType 
						|| (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC_ELLIPSE == m_iCircleType)
						{
							if (Geo2DBase.EqualDouble(circleAngle, m_dStartAngle, 
							Geo2DBase.GetAnglePrecision()) < 0)
							{
								circleAngle += 360;
							}
						}
						
						// Insertion at the first larger entry keeps vecCutAngle ascending.
						int index = 0;
						for (; index < vecCutAngle.Count; ++index)
						{
							if (circleAngle < vecCutAngle[index])
							{
								break;
							}
						}
						vecCutAngle.Insert(index, circleAngle);
					}
					if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC == m_iCircleType 
					|| (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC_ELLIPSE == m_iCircleType)
					{
						// An arc's own ends bound its pieces. Its start is prepended, and its end
						// is appended after being lifted by 360 when the arc wraps, unless a
						// crossing already sits there. For example, arc 300 to 60 with crossings
						// 350 and 370 gives 300, 350, 370, 420.
						if ((int)enm_RET.SUCCESS != Geo2DBase.EqualDouble(m_dStartAngle, NormalAngle(vecCutAngle[0]), 
						Geo2DBase.GetAnglePrecision()))
						{
							vecCutAngle.Insert(0, m_dStartAngle);
						}
						double dEndC = m_dEndAngle;
						if (m_dEndAngle < m_dStartAngle)
						{
							dEndC += 360;
						}
						if ((int)enm_RET.SUCCESS != Geo2DBase.EqualDouble(m_dEndAngle, NormalAngle(vecCutAngle[vecCutAngle.Count - 1]), 
						Geo2DBase.GetAnglePrecision()))
						{
							vecCutAngle.Add(dEndC);
						}
					}
					else
					{
						// A closed curve repeats its first cut at the end to close the loop. For
						// example, 40 and 200 become 40, 200, 40, giving pieces 40 to 200 and 200
						// to 40.
						vecCutAngle.Add(vecCutAngle[0]);
					}
				}

				if (vecCutAngle.Count < 2)
				{
					iDoCut = 0;
				}

				// Two cuts equal to an arc's own start and end would reproduce the whole arc, so
				// no cut is made.
				if (2 == vecCutAngle.Count)
				{
					if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC == m_iCircleType 
					|| (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC_ELLIPSE == m_iCircleType)
					{
						if ((int)enm_RET.SUCCESS == Geo2DBase.EqualDouble(NormalAngle(vecCutAngle[0]), m_dStartAngle, 
						Geo2DBase.GetAnglePrecision()) 
						&& (int)enm_RET.SUCCESS == Geo2DBase.EqualDouble(NormalAngle(vecCutAngle[1]), m_dEndAngle, 
						Geo2DBase.GetAnglePrecision()))
						{
							iDoCut = 0;
						}
					}
				}

				// Without cutting, the whole shape is kept or dropped by the classification made
				// above. When kept, the list receives this instance itself, not a copy.
				if (0 == iDoCut)
				{
					if (1 == iInsideFlg)
					{
						if ((int)enm_Geo2DRELATION.OBJECT_INSIDE_NO_CROSS == iAreaInCir 
						|| (int)enm_Geo2DRELATION.OBJECT_INSIDE_CROSS == iAreaInCir)
						{
							vecClipCircles.Add(this);
							return 1;
						}
						else
						{
							return (int)enm_RET.SUCCESS;
						}
					}
					else
					{
						if ((int)enm_Geo2DRELATION.OBJECT_ON_LINE == iAreaInCir 
						|| (int)enm_Geo2DRELATION.OBJECT_ON_LINE_NO_CROSS == iAreaInCir 
						|| (int)enm_Geo2DRELATION.OBJECT_OUTSIDE_NO_CROSS == iAreaInCir 
						|| (int)enm_Geo2DRELATION.OBJECT_OUTSIDE_CROSS == iAreaInCir)
						{
							vecClipCircles.Add(this);
							return 1;
						}
						else
						{
							return (int)enm_RET.SUCCESS;
						}
					}
				}

				// Pieces are cut from a copy of this shape, switched to the arc form of its type
				// so that start and end apply.
				Geo2DCircle tmpCircle = new Geo2DCircle(this);
				if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_CIRCLE == m_iCircleType 
				|| (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC == m_iCircleType)
				{
					tmpCircle.SetCircleType((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC);
				}
				else
				{
					tmpCircle.SetCircleType((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC_ELLIPSE);
				}
                
				// Each consecutive pair of cut angles forms a piece, which is classified with
				// CheckRelation and kept according to iInsideFlg.
				for (int i = 0; i < vecCutAngle.Count - 1; i++)
				{
					tmpCircle.SetStartAngle(NormalAngle(vecCutAngle[i]));
					tmpCircle.SetEndAngle(NormalAngle(vecCutAngle[i + 1]));
                    
					iAreaInCir = tmpCircle.CheckRelation(area);
					if (1 == iInsideFlg)
					{
						if ((int)enm_Geo2DRELATION.OBJECT_INSIDE_NO_CROSS == iAreaInCir 
						|| (int)enm_Geo2DRELATION.OBJECT_INSIDE_CROSS == iAreaInCir)
						{
							// A kept piece that meets the last kept piece at either end is merged
							// into it. Runs of adjacent kept pieces therefore come out as one arc.
							if (vecClipCircles.Count > 0)
							{
								if ((int)enm_RET.SUCCESS == Geo2DBase.EqualDouble(vecClipCircles[vecClipCircles.Count - 1].GetEndAngle(), tmpCircle.GetStartAngle(), 
								Geo2DBase.GetAnglePrecision()))
								{
									tmpCircle.SetStartAngle(vecClipCircles[vecClipCircles.Count - 1].GetStartAngle());
									vecClipCircles.RemoveAt(vecClipCircles.Count - 1);
								}
								else if ((int)enm_RET.SUCCESS == Geo2DBase.EqualDouble(vecClipCircles[vecClipCircles.Count - 1].GetStartAngle(), tmpCircle.GetEndAngle(), Geo2DBase.GetAnglePrecision()))
								{
									tmpCircle.SetEndAngle(vecClipCircles[vecClipCircles.Count - 1].GetEndAngle());
									vecClipCircles.RemoveAt(vecClipCircles.Count - 1);
								}
							}
							vecClipCircles.Add(new Geo2DCircle(tmpCircle));
						}
					}
					else
					{
						if ((int)enm_Geo2DRELATION.OBJECT_ON_LINE == iAreaInCir 
						|| (int)enm_Geo2DRELATION.OBJECT_ON_LINE_NO_CROSS == iAreaInCir 
						|| (int)enm_Geo2DRELATION.OBJECT_OUTSIDE_NO_CROSS == iAreaInCir 
						|| (int)enm_Geo2DRELATION.OBJECT_OUTSIDE_CROSS == iAreaInCir)
						{
							if (vecClipCircles.Count > 0)
							{
								
								if ((int)enm_RET.SUCCESS == Geo2DBase.EqualDouble(vecClipCircles[vecClipCircles.Count - 1].GetEndAngle(), tmpCircle.GetStartAngle(), 
								Geo2DBase.GetAnglePrecision()))
								{
									tmpCircle.SetStartAngle(vecClipCircles[vecClipCircles.Count - 1].GetStartAngle());
									vecClipCircles.RemoveAt(vecClipCircles.Count - 1);
								}
								else if ((int)enm_RET.SUCCESS == Geo2DBase.EqualDouble(vecClipCircles[vecClipCircles.Count - 1].GetStartAngle(), tmpCircle.GetEndAngle(), 
								Geo2DBase.GetAnglePrecision()))
								{
									tmpCircle.SetEndAngle(vecClipCircles[vecClipCircles.Count - 1].GetEndAngle());
									vecClipCircles.RemoveAt(vecClipCircles.Count - 1);
								}
							}
							vecClipCircles.Add(new Geo2DCircle(tmpCircle));
						}
					}
				}
				return (int)enm_RET.SUCCESS;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return (int)enm_RET.ERR_FAIL;;
			}
		}

		/// <summary>
		/// Writes the enclosed area into dArea: the full area for closed curves and the sector area
		/// for the arc types. Returns ERR_FAIL for an invalid shape or an unknown type.
		/// </summary>
		public int GetCalcArea(ref double dArea)
		{
			try
			{
				if (GetValidity() == false)
				{
					return (int)enm_RET.ERR_FAIL;
				}

				double dAngle, dArea1, dArea2, dPolarStartAngle, dPolarEndAngle, dPolarAngle, dS;
				switch (m_iCircleType)
				{
				case (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_CIRCLE:
					dArea = PI * m_dRadius * m_dRadius;
					break;

				case (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC:
					// Sector area is the circle area times the fraction of a turn. For example,
					// radius 2 from 30 to 120 covers 90 degrees and gives π·4·0.25 = π.
					dAngle = NormalAngle(m_dEndAngle - m_dStartAngle);
					dArea = PI * m_dRadius * m_dRadius * (dAngle / 360);
					break;

				case (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ELLIPSE:
					dArea = PI * m_dSemimajor * m_dSemiminor;
					break;

				case (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC_ELLIPSE:
					// Each end's sweep from the major axis (angle 0) is computed, and the two are
					// subtracted.
					dPolarStartAngle = GetPolarCoordinateAng(m_dStartAngle);
					dPolarEndAngle = GetPolarCoordinateAng(m_dEndAngle);
					dPolarAngle = NormalAngle(dPolarEndAngle - dPolarStartAngle);

					if ((int)enm_RET.SUCCESS == Geo2DBase.EqualDouble(dPolarAngle, 0, Geo2DBase.GetAnglePrecision()))
					{
						dArea = PI * m_dSemimajor * m_dSemiminor;
						break;
					}

					// dS is a quarter of the ellipse area, the exact sweep at 90, 180 and 270
					// degrees.
					dS = PI * m_dSemimajor * m_dSemiminor / 4;
					if ((int)enm_RET.SUCCESS == Geo2DBase.EqualDouble(dPolarStartAngle, 0, Geo2DBase.GetAnglePrecision()))
					{
						dArea1 = 0;
					}
					else if ((int)enm_RET.SUCCESS == Geo2DBase.EqualDouble(dPolarStartAngle, 90, Geo2DBase.GetAnglePrecision()))
					{
						dArea1 = dS;
					}
					else if ((int)enm_RET.SUCCESS == Geo2DBase.EqualDouble(dPolarStartAngle, 180, Geo2DBase.GetAnglePrecision()))
					{
						dArea1 = dS * 2;
					}
					else if ((int)enm_RET.SUCCESS == Geo2DBase.EqualDouble(dPolarStartAngle, 270, Geo2DBase.GetAnglePrecision()))
					{
						dArea1 = dS * 3;
					}
					else
					{
						// Between the axes, the sweep to eccentric angle t is a·b/2·t in radians,
						// because acos(cos t) gives back t within half a turn. Past 180 degrees,
						// half the ellipse is added and 180 is taken off the angle. For example, a
						// 2, b 1 and t 60 give π/3.
						double tmp;
						if (dPolarStartAngle > 180)
						{
							dArea1 = dS * 2;
							tmp = AngleToRadian(m_dStartAngle - 180);
						}
						else
						{
							dArea1 = 0;
							tmp = AngleToRadian(m_dStartAngle);
						}
						double dbs = m_dSemimajor * Math.Cos(tmp);
						dArea1 += m_dSemimajor * m_dSemiminor / 2 * Math.Acos(dbs / m_dSemimajor);
					}

					if ((int)enm_RET.SUCCESS == Geo2DBase.EqualDouble(dPolarEndAngle, 0, Geo2DBase.GetAnglePrecision()))
					{
						dArea2 = 0;
					}
					else if ((int)enm_RET.SUCCESS == Geo2DBase.EqualDouble(dPolarEndAngle, 90, Geo2DBase.GetAnglePrecision()))
					{
						dArea2 = dS;
					}
					else if ((int)enm_RET.SUCCESS == Geo2DBase.EqualDouble(dPolarEndAngle, 180, Geo2DBase.GetAnglePrecision()))
					{
						dArea2 = dS * 2;
					}
					else if ((int)enm_RET.SUCCESS == Geo2DBase.EqualDouble(dPolarEndAngle, 270, Geo2DBase.GetAnglePrecision()))
					{
						dArea2 = dS * 3;
					}
					else
					{
						double tmp;
						if (dPolarEndAngle > 180)
						{
							dArea2 = dS * 2;
							tmp = AngleToRadian(m_dEndAngle - 180);
						}
						else
						{
							dArea2 = 0;
							tmp = AngleToRadian(m_dEndAngle);
						}
						double dbs = m_dSemimajor * Math.Cos(tmp);
						dArea2 += m_dSemimajor * m_dSemiminor / 2 * Math.Acos(dbs / m_dSemimajor);
					}
					// When the arc wraps past angle 0, the end sweep is added to the whole ellipse
					// minus the start sweep. For example, a 2 and b 1 from eccentric 0 to 90 gives
					// π/2 − 0 = π/2, a quarter of 2π.
					if (dPolarEndAngle > dPolarStartAngle)
					{
						dArea = dArea2 - dArea1;
					}
					else
					{
						dArea = dS * 4 - dArea1 + dArea2;
					}
					break;

				default:
					dArea = 0;
					return (int)enm_RET.ERR_FAIL;
				}
				return (int)enm_RET.SUCCESS;
			
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return (int)enm_RET.ERR_FAIL;;
			}
		}
		
		/// <summary>
		/// Approximates the curve with iLineCnt chained segments in vecOutLines, each starting
		/// where the previous one ended. Returns ERR_FAIL when the shape is invalid or iLineCnt is
		/// not positive; the list is cleared first only when the shape is valid.
		/// </summary>
		public int GetCircleToLines(int iLineCnt, ref List<Geo2DLine> vecOutLines)
		{
			try
			{
				if (GetValidity() == false)
				{
					return (int)enm_RET.ERR_FAIL;
				}

				vecOutLines.Clear();
				if (iLineCnt <= 0)
				{
					return (int)enm_RET.ERR_FAIL;
				}
        
				double dAngeSpace;
				int count;
				double firstX, secondX;
				double dPreX, dPreY, dCurX, dCurY;
				double dCa, dCb;
				double dSumAngle, dStartAngle, dEndAngle, dSA;

				switch (m_iCircleType)
				{
				case (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_CIRCLE:
					// The full circle starts at angle 0, and the last segment closes exactly on
					// the first point. For example, 4 lines with radius 1 at the origin give
					// (1,0), (0,1), (-1,0), (0,-1) and back to (1,0).
					dAngeSpace = Math.PI * 2 / iLineCnt;
					dPreX = m_centerPoint.GetX() + m_dRadius;
					dPreY = m_centerPoint.GetY();
					for (count = 1; count < iLineCnt; count++)
					{
						dCurX = m_centerPoint.GetX() + m_dRadius * Math.Cos(dAngeSpace * count);
						dCurY = m_centerPoint.GetY() + m_dRadius * Math.Sin(dAngeSpace * count);
						Geo2DLine line = new Geo2DLine(new Geo2DPoint(dPreX, dPreY), new Geo2DPoint(dCurX, dCurY));
						vecOutLines.Add(line);
						dPreX = dCurX;
						dPreY = dCurY;
					}
					dCurX = m_centerPoint.GetX() + m_dRadius;
					dCurY = m_centerPoint.GetY();
					Geo2DLine line2 = new Geo2DLine(new Geo2DPoint(dPreX, dPreY), new Geo2DPoint(dCurX, dCurY));
					vecOutLines.Add(line2);
					break;
            	case (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC:
                {
                    // The span wraps through 0 when end is not above start. For example, 300 to 60
                    // gives 360 − 300 + 60 = 120 degrees, and equal ends give 360.
                    if (m_dEndAngle > m_dStartAngle)
                    {
                        dAngeSpace = m_dEndAngle - m_dStartAngle;
                    }
                    else
                    {
                        dAngeSpace = 360 - m_dStartAngle + m_dEndAngle;
                    }

                    dAngeSpace = AngleToRadian(dAngeSpace);
                    dAngeSpace = dAngeSpace / iLineCnt;
                    firstX = AngleToRadian(m_dStartAngle);
                    secondX = AngleToRadian(m_dEndAngle);
                    dPreX = m_centerPoint.GetX() + m_dRadius * Math.Cos(firstX);
                    dPreY = m_centerPoint.GetY() + m_dRadius * Math.Sin(firstX);
                    for (count = 1; count < iLineCnt; count++)
                    {
                        dCurX = m_centerPoint.GetX() + m_dRadius * Math.Cos(firstX + dAngeSpace * count);
                        dCurY = m_centerPoint.GetY() + m_dRadius * Math.Sin(firstX + dAngeSpace * count);
                        Geo2DLine line3 = new Geo2DLine(new Geo2DPoint(dPreX, dPreY), new Geo2DPoint(dCurX, dCurY));
                        vecOutLines.Add(line3);
                        dPreX = dCurX;
                        dPreY = dCurY;
                    }

                    // The last vertex is computed from the end angle itself rather than by one
                    // more step.
                    dCurX = m_centerPoint.GetX() + m_dRadius * Math.Cos(secondX);
                    dCurY = m_centerPoint.GetY() + m_dRadius * Math.Sin(secondX);
                    Geo2DLine line4 = new Geo2DLine(new Geo2DPoint(dPreX, dPreY), new Geo2DPoint(dCurX, dCurY));
                    vecOutLines.Add(line4);
                    break;
                }

				case (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ELLIPSE:
					dAngeSpace = Math.PI * 2 / iLineCnt;
					// Parametric points a·cos t and b·sin t are rotated by the axis angle and
					// shifted to the center. The loop starts at the end of the major axis.
					double dMajor = AngleToRadian(m_dMajorAxisBevel);
					dCa = Math.Cos(dMajor);
					dCb = Math.Sin(dMajor);
					dPreX = m_centerPoint.GetX() + m_dSemimajor * dCa;
					dPreY = m_centerPoint.GetY() + m_dSemimajor * dCb;
					for (count = 1; count < iLineCnt; count++)
					{
						double m1 = m_dSemimajor * Math.Cos(dAngeSpace * count);
						double n1 = m_dSemiminor * Math.Sin(dAngeSpace * count);
						dCurX = m_centerPoint.GetX() + m1 * dCa - n1 * dCb;
						dCurY = m_centerPoint.GetY() + m1 * dCb + n1 * dCa;
						Geo2DLine tmline = new Geo2DLine(new Geo2DPoint(dPreX, dPreY), new Geo2DPoint(dCurX, dCurY));
						vecOutLines.Add(tmline);
						dPreX = dCurX;
						dPreY = dCurY;
					}
					dCurX = m_centerPoint.GetX() + m_dSemimajor * dCa;
					dCurY = m_centerPoint.GetY() + m_dSemimajor * dCb;
					Geo2DLine tmline2 = new Geo2DLine(new Geo2DPoint(dPreX, dPreY), new Geo2DPoint(dCurX, dCurY));
					vecOutLines.Add(tmline2);
					break;
                
				case (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC_ELLIPSE:
					double dTemp = AngleToRadian(m_dMajorAxisBevel);
                    dStartAngle = m_dStartAngle;
                    dEndAngle = m_dEndAngle;                    
					// Equal ends are taken as a full turn, and a negative span is wrapped by
					// adding 2π.
					dSumAngle = AngleToRadian(dEndAngle - dStartAngle);
					if ((int)enm_RET.SUCCESS == Geo2DBase.EqualDouble(dSumAngle, 0, Geo2DBase.GetAnglePrecision()))
					{
						dSumAngle = Math.PI * 2;
					}
					else if (dSumAngle < 0)
					{
						dSumAngle += Math.PI * 2;
					}
					dAngeSpace = dSumAngle / iLineCnt;
					dSA = AngleToRadian(dStartAngle);
					dCa = Math.Cos(dTemp);
					dCb = Math.Sin(dTemp);
					double dTem4 = m_dSemimajor * Math.Cos(dSA);
					double dTem5 = m_dSemiminor * Math.Sin(dSA);
					dPreX = m_centerPoint.GetX() + dTem4 * dCa - dTem5 * dCb;
					dPreY = m_centerPoint.GetY() + dTem4 * dCb + dTem5 * dCa;
					for (count = 1; count < iLineCnt; count++)
					{
						dSA += dAngeSpace;
						dTem4 = m_dSemimajor * Math.Cos(dSA);
						dTem5 = m_dSemiminor * Math.Sin(dSA);
						dCurX = m_centerPoint.GetX() + dTem4 * dCa - dTem5 * dCb;
						dCurY = m_centerPoint.GetY() + dTem4 * dCb + dTem5 * dCa;
						Geo2DLine tempLine = new Geo2DLine(new Geo2DPoint(dPreX, dPreY), new Geo2DPoint(dCurX, dCurY));
						vecOutLines.Add(tempLine);
						dPreX = dCurX;
						dPreY = dCurY;
					}
					// Here the last vertex is reached by one more step, which lands on the end
					// angle.
					dSA += dAngeSpace;
					dTem4 = m_dSemimajor * Math.Cos(dSA);
					dTem5 = m_dSemiminor * Math.Sin(dSA);
					dCurX = m_centerPoint.GetX() + dTem4 * dCa - dTem5 * dCb;
					dCurY = m_centerPoint.GetY() + dTem4 * dCb + dTem5 * dCa;
					Geo2DLine tempLine2 = new Geo2DLine(new Geo2DPoint(dPreX, dPreY), new Geo2DPoint(dCurX, dCurY));
					vecOutLines.Add(tempLine2);
					break;
                    
				default:
					return (int)enm_RET.ERR_FAIL;
				}
				return (int)enm_RET.SUCCESS;
			
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return (int)enm_RET.ERR_FAIL;;
			}
		}

		/// <summary>
		/// Fills ardEllipseCoef, which must hold at least 10 entries, with the implicit conic
		/// equation of the full curve. Arc ends do not affect the result. On failure it shows the
		/// error and throws.
		/// </summary>
		public void GetEllipseCoefficient(ref double[] ardEllipseCoef)
		{
			try
			{
				if (GetValidity() == false)
				{
					throw new Exception("");
				}
				// ardEllipse holds center x and y, the two semi-axes, start and end in radians,
				// and the axis rotation. Circles use the radius for both axes and rotation 0. Only
				// entries 0, 1, 2, 3 and 6 feed the coefficients.
				double[] ardEllipse = new double[7];
				if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_CIRCLE == m_iCircleType 
				|| (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC == m_iCircleType)
				{
					ardEllipse[0] = m_centerPoint.GetX();
					ardEllipse[1] = m_centerPoint.GetY();
					ardEllipse[2] = m_dRadius;
					ardEllipse[3] = m_dRadius;
					ardEllipse[6] = 0;
				}
				else
				{
					ardEllipse[0] = m_centerPoint.GetX();
					ardEllipse[1] = m_centerPoint.GetY();
					ardEllipse[2] = m_dSemimajor;
					ardEllipse[3] = m_dSemiminor;
					ardEllipse[6] = AngleToRadian(m_dMajorAxisBevel);
				}
            
				if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_CIRCLE == m_iCircleType 
				|| (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ELLIPSE == m_iCircleType)
				{
					ardEllipse[4] = 0;
					ardEllipse[5] = 2 * Math.PI;
				}
				else
				{
					ardEllipse[4] = AngleToRadian(m_dStartAngle);
					ardEllipse[5] = AngleToRadian(m_dEndAngle);
				}
            
				double dMaja = ardEllipse[2] * ardEllipse[2];
				double dMinr = ardEllipse[3] * ardEllipse[3];
            
				double px, py, szAX, szAY, a, b, c;
				double coefCox = Math.Cos(ardEllipse[6]);
				double coefSix = Math.Sin(ardEllipse[6]);
				double cox = coefCox * coefCox;
				double six = coefSix * coefSix;
            
				px = ardEllipse[0];
				py = ardEllipse[1];
            
				// Preset used values
				szAX = px * px;
				szAY = py * py;
				double cxy = coefSix * coefCox;
				a = dMaja - dMinr;
				b = dMinr - dMaja;
				c = px * py * 2;
            
				// These are the coefficients of A x² + B y² + 2H xy + 2G x + 2F y + C = 0, from
				// expanding the rotated ellipse equation multiplied by a²b². [0] is A, [1] is B,
				// [5] is H, [6] is G, [7] is F and [9] is C; the rest are 0. For example, a unit
				// circle at the origin gives A = B = 1 and C = −1.
				ardEllipseCoef[0] = dMinr * cox + dMaja * six;
				ardEllipseCoef[1] = dMinr * six + dMaja * cox;
				ardEllipseCoef[2] = 0;
				ardEllipseCoef[3] = 0;
				ardEllipseCoef[4] = 0;
				ardEllipseCoef[5] = cxy * (dMinr - dMaja);
				ardEllipseCoef[6] = -px * dMinr * cox - px * dMaja * six + py * a * cxy;
				ardEllipseCoef[7] = -py * dMinr * six - py * dMaja * cox + px * a * cxy;
				ardEllipseCoef[8] = 0;
				// Now set C
				ardEllipseCoef[9] = c * b * cxy + cox * (szAX * dMinr + szAY * dMaja) + six * (szAX * dMaja + szAY * dMinr) - dMaja * dMinr;
			
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
				throw new Exception("");
			}
		}
		
        /// <summary>
        /// Converts a polar angle measured from the major axis into the eccentric angle, using tan
        /// t = (a/b)·tan θ through CalcAngleConvert. For example, a 2, b 1 and θ 45 give atan(2) ≈
        /// 63.43. Circles return the input unchanged.
        /// </summary>
        public double GetEccentricAng(double dAngle)
        {
			if (GetValidity() == false)
			{
				throw new Exception("");
			}
			if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_CIRCLE == m_iCircleType 
			|| (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC == m_iCircleType)
			{
				return dAngle;
			}
			double a = m_dSemimajor;
			double b = m_dSemiminor;
			double rate = a / b;
			double dTan = NormalAngle(dAngle);
			return CalcAngleConvert(dTan, rate);
        }

		/// <summary>
		/// Inverse of GetEccentricAng, using the ratio b/a. For example, a 2, b 1 and 63.43 give
		/// back about 45. Circles return the input unchanged.
		/// </summary>
		public double GetPolarCoordinateAng(double dAngle)
		{
			if (GetValidity() == false)
			{
				throw new Exception("");
			}
			if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_CIRCLE == m_iCircleType 
			|| (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC == m_iCircleType)
			{
				return dAngle;
			}
			double a = m_dSemimajor;
			double b = m_dSemiminor;
			double rate = b / a;
			double dTan = NormalAngle(dAngle);
			return CalcAngleConvert(dTan, rate);
		}

		/// <summary>
		/// Returns atan(dRate·tan θ) in degrees, placed in the same quadrant as θ. For example,
		/// with rate 0.5, 45 gives 26.57 and 135 gives 180 − 26.57 = 153.43. Angles within the
		/// angle precision of 0, 90, 180, 270 or 360, and rates smaller than 0.01 in size, return
		/// the reduced angle unchanged.
		/// </summary>
		public double CalcAngleConvert(double dAngle, double dRate)
		{
			double dFinalAng = 0;
			double dDegree = dAngle;
			double dTan = AngleToRadian(dDegree);
			if (dDegree < 0 || dDegree > 360)
			{
				// Removes whole turns; for example, 450 becomes 90 and 730 becomes 10. The tangent
				// uses the unreduced value, which gives the same result because tangent repeats
				// every 180 degrees.
				dDegree -= (int)(dDegree / 360) * 360;
			}
            

        	if ((Math.Abs(dRate) >= 0.01))
			{
				double boundAngle0   = Math.Abs(dDegree - 0);
				double boundAngle90  = Math.Abs(dDegree - 90);
				double boundAngle180 = Math.Abs(dDegree - 180);
				double boundAngle270 = Math.Abs(dDegree - 270);
				double boundAngle360 = Math.Abs(dDegree - 360);

				double precisionAngle = Geo2DBase.GetAnglePrecision();
				if ((boundAngle0 >= precisionAngle) &&
					(boundAngle90 >= precisionAngle) &&
					(boundAngle180 >= precisionAngle) &&
					(boundAngle270 >= precisionAngle) &&
					(boundAngle360 >= precisionAngle) )
				{
					if ((0 < dDegree) && (dDegree < 90))
					{
						dFinalAng = Math.Atan(dRate * Math.Tan(dTan)) * (180 / Math.PI);
					}
					else if ((90 < dDegree) && (dDegree < 180))
					{
						dFinalAng = 180 + Math.Atan(dRate * Math.Tan(dTan)) * (180 / Math.PI);
					}
					else if ((180 < dDegree) && (dDegree < 270))
					{
						dFinalAng = 180 + Math.Atan(dRate * Math.Tan(dTan)) * (180 / Math.PI);
					}
					else if ((270 < dDegree) && (dDegree < 360))
					{
						dFinalAng = 360 + Math.Atan(dRate * Math.Tan(dTan)) * (180 / Math.PI);
					}
				}
				else
				{
					dFinalAng = dDegree;
				}
			}
			else
			{
				dFinalAng = dDegree;
			}
			return dFinalAng;
		}
		
        /// <summary>
        /// Writes into outPnt the curve point at dAngle, an eccentric angle from the major axis for
        /// ellipses. For the arc types it returns whether dAngle lies on the arc. The point is
        /// written even when dAngle falls outside the arc. Returns ERR_FAIL for an invalid shape or
        /// when setting the point fails.
        /// </summary>
        public int GetPointByAngle(double dAngle, ref Geo2DPoint outPnt)
        {
			if (GetValidity() == false)
			{
				return (int)enm_RET.ERR_FAIL;
			}
			double x, y;
			double px = m_centerPoint.GetX();
			double py = m_centerPoint.GetY();
			double dDist;
			if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_CIRCLE == m_iCircleType 
			|| (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC == m_iCircleType)
			{
				dDist = m_dRadius;
				x = px + dDist * Math.Cos(AngleToRadian(dAngle));
				y = py + dDist * Math.Sin(AngleToRadian(dAngle));
			}
			else
			{
				double a = m_dSemimajor;
				double b = m_dSemiminor;
				double beta = m_dMajorAxisBevel;
				double angle = GetPolarCoordinateAng(dAngle);
				// Polar radius of the ellipse: r = a·b / sqrt((a sin θ)² + (b cos θ)²). For
				// example, a 2 and b 1 give 2 at θ 0 and 1 at θ 90.
				dDist = a * b / Math.Sqrt(a * Math.Sin(angle * (2 * Math.PI / 360)) * (a * Math.Sin(angle * (2 * Math.PI / 360))) + b * Math.Cos(angle *  (2 * Math.PI / 360)) * (b * Math.Cos(angle *  (2 * Math.PI / 360))));
				// The polar angle is turned by the axis angle before conversion to x and y.
				x = px + (dDist) * Math.Cos((beta + angle) * (2 * Math.PI / 360));
				y = py + (dDist) * Math.Sin((beta + angle) * (2 * Math.PI / 360));
			}
			try
			{
				outPnt.SetX(x);
				outPnt.SetY(y);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return (int)enm_RET.ERR_FAIL;
			}
			// Wrapped arcs treat the range between end and start as outside. For example, with
			// start 300 and end 60, angle 10 is inside and angle 100 is outside. Full circles and
			// ellipses report inside for any angle.
			if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC == m_iCircleType 
			|| (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC_ELLIPSE == m_iCircleType)
			{
				if (Geo2DBase.EqualDouble(m_dEndAngle, m_dStartAngle, Geo2DBase.GetAnglePrecision()) > 0)
				{
					if (Geo2DBase.EqualDouble(dAngle, m_dStartAngle, 
						Geo2DBase.GetAnglePrecision()) >= 0 && 
						Geo2DBase.EqualDouble(dAngle, m_dEndAngle, 
						Geo2DBase.GetAnglePrecision()) <= 0)
					{
						return (int)enm_Geo2DRELATION.OBJECT_INSIDE_NO_CROSS;
					}
					else
					{
						return (int)enm_Geo2DRELATION.OBJECT_OUTSIDE_CROSS;
					}
				}
				else
				{
					if (Geo2DBase.EqualDouble(dAngle, m_dEndAngle, 
						Geo2DBase.GetAnglePrecision()) >= 0 && 
					    Geo2DBase.EqualDouble(dAngle, m_dStartAngle, 
						Geo2DBase.GetAnglePrecision()) <= 0)
					{
						return (int)enm_Geo2DRELATION.OBJECT_OUTSIDE_CROSS;
					}
					else
					{
						return (int)enm_Geo2DRELATION.OBJECT_INSIDE_NO_CROSS;
					}
				}
			}
			else
			{
				return (int)enm_Geo2DRELATION.OBJECT_INSIDE_NO_CROSS;
			}

		}
		
		/// <summary>
		/// Writes the bounding box of the curve. It does not check validity itself; CheckCorRange
		/// relies on it. Circles and arcs are exact. Ellipses use the end points plus the eccentric
		/// axis points the curve passes.
		/// </summary>
		public int GetMinMax(ref double dMinX, ref double dMinY, ref double dMaxX, ref double dMaxY)
		{
			try
			{
				if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_CIRCLE == m_iCircleType 
				|| (int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC == m_iCircleType)
				{	// 円または円弧
					double dAX;
					double dAY;
					double dEX;
					double dEY;
					double dMax360;

					dAX = m_centerPoint.GetX() + m_dRadius * Math.Cos(AngleToRadian(m_dStartAngle));
					dAY = m_centerPoint.GetY() + m_dRadius * Math.Sin(AngleToRadian(m_dStartAngle));
					dEX = m_centerPoint.GetX() + m_dRadius * Math.Cos(AngleToRadian(m_dEndAngle));
					dEY = m_centerPoint.GetY() + m_dRadius * Math.Sin(AngleToRadian(m_dEndAngle));
            
					// dMax360 is the end lifted above the start. A full circle, with 0 and 0,
					// gives 360, which fails every endpoint test below, so the whole box is
					// returned.
					if (m_dStartAngle < m_dEndAngle)
					{
						dMax360 = m_dEndAngle;
					}
					else
					{
						dMax360 = m_dEndAngle + 360;
					}
            
					if ((m_dStartAngle > 0) && (dMax360 < 360))
					{
						if (dAX > dEX)
						{
							dMaxX = dAX;
						}
						else
						{
							dMaxX = dEX;
						}
					}
					else
					{
						dMaxX = m_centerPoint.GetX() + m_dRadius;
					}

					// Each side uses the arc end points only if the arc misses that axis direction
					// in both turns it can span. For example, arc 300 to 60 has dMax360 420, so
					// direction 0 is reached and maxX is cx + r. Direction 90 (450) is not
					// reached, so maxY comes from the end points.
					if (((m_dStartAngle > 90) && (dMax360 < 450)) || ((m_dStartAngle < 90) && (dMax360 < 90)) )
					{
						if (dAY > dEY)
						{
							dMaxY = dAY;
						}
						else
						{
							dMaxY = dEY;
						}
					}
					else
					{
						dMaxY = m_centerPoint.GetY() + m_dRadius;
					}

					if (((m_dStartAngle > 180) && (dMax360 < 540)) || ((m_dStartAngle < 180) && (dMax360 < 180)))
					{
						if (dAX < dEX)
						{
							dMinX = dAX;
						}
						else
						{
							dMinX = dEX;
						}
					}
					else
					{
						dMinX = m_centerPoint.GetX() - m_dRadius;
					}

					if (((m_dStartAngle > 270) && (dMax360 < 630)) || ((m_dStartAngle < 270) && (dMax360 < 270)))
					{
						if (dAY < dEY)
						{
							dMinY = dAY;
						}
						else
						{
							dMinY = dEY;
						}
					}
					else
					{
						dMinY = m_centerPoint.GetY() - (m_dRadius);
					}
				}
				else
				{	//楕円または楕円弧
					int isize = 0;
					// Room for the two end points plus at most the four axis points.
					Geo2DPoint[] tmpPoint = new Geo2DPoint[] {
					new Geo2DPoint(0 , 0),
					new Geo2DPoint(0 , 0),
					new Geo2DPoint(0 , 0),
					new Geo2DPoint(0 , 0), 
					new Geo2DPoint(0 , 0), 
					new Geo2DPoint(0 , 0) };
            
					if ((int)enm_CIRCLE_TYPE.CIRCLE_TYPE_ARC_ELLIPSE == m_iCircleType)
					{
						isize = 2;
						Geo2DPoint points1 = new Geo2DPoint(0 , 0);
						Geo2DPoint points2 = new Geo2DPoint(0 , 0);
                    
						if (GetPointByAngle(m_dStartAngle, ref points1) == (int)enm_RET.ERR_FAIL)
						{
							return (int)enm_RET.ERR_FAIL;
						}
						if (GetPointByAngle(m_dEndAngle, ref points2) == (int)enm_RET.ERR_FAIL)
						{
							return (int)enm_RET.ERR_FAIL;
						}
                    
						tmpPoint[0] = points1;
						tmpPoint[1] = points2;
                    
						// A wrapped arc passes eccentric angle 0. Each of 90, 180 and 270 is added
						// when the arc spans it, either directly or by wrapping.
						if (m_dStartAngle > m_dEndAngle)
						{
							isize++;
							GetPointByAngle(0, ref tmpPoint[isize - 1]);
						}
                    
						if((m_dStartAngle < 90 && m_dEndAngle > 90) || (m_dStartAngle > m_dEndAngle && (m_dStartAngle < 90 || m_dEndAngle > 90)))
						{
							isize++;
							GetPointByAngle(90, ref tmpPoint[isize - 1]);
						}
                    
						if((m_dStartAngle < 180 && m_dEndAngle > 180) || (m_dStartAngle > m_dEndAngle && (m_dStartAngle < 180 || m_dEndAngle > 180)))
						{
							isize++;
							GetPointByAngle(180, ref tmpPoint[isize - 1]);
						}
						
						if((m_dStartAngle < 270 && m_dEndAngle > 270) || (m_dStartAngle > m_dEndAngle && (m_dStartAngle < 270 || m_dEndAngle > 270)))
						{
							isize++;
							GetPointByAngle(270, ref tmpPoint[isize - 1]);
						}
					}
					else
					{
						isize = 4;
						GetPointByAngle(0, ref tmpPoint[0]);
						GetPointByAngle(90, ref tmpPoint[1]);
						GetPointByAngle(180, ref tmpPoint[2]);
						GetPointByAngle(270, ref tmpPoint[3]);
					}
					// The first collected point seeds all four bounds, and later points widen
					// them.
					for (int count = 0; count < isize; count++)
					{
						if (count == 0)
						{
							dMinX = tmpPoint[count].GetX();
							dMinY = tmpPoint[count].GetY();
							dMaxX = tmpPoint[count].GetX();
							dMaxY = tmpPoint[count].GetY();
						}
						else
						{
							if (dMinX > tmpPoint[count].GetX())
							{
								dMinX = tmpPoint[count].GetX();
							}
							if (dMinY > tmpPoint[count].GetY())
							{
								dMinY = tmpPoint[count].GetY();
							}
							if (dMaxX < tmpPoint[count].GetX())
							{
								dMaxX = tmpPoint[count].GetX();
							}
							if (dMaxY < tmpPoint[count].GetY())
							{
								dMaxY = tmpPoint[count].GetY();
							}
						}
					}
				}
				return (int)enm_RET.SUCCESS;
			
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return (int)enm_RET.ERR_FAIL;;
			}
		}

        /// <summary>
        /// Fails when GetMinMax fails, or when its box goes below the minimum or above the maximum
        /// coordinates from Geo2DBase. Constructors taking values, the setters and the transforms
        /// use it as their final guard.
        /// </summary>
        private int CheckCorRange()
		{
			try
			{
				//矩形を求める
				double dMinX = 0;
				double dMinY = 0;
				double dMaxX = 0;
				double dMaxY = 0;

				//入力値によって値を求める
				if (GetMinMax(ref dMinX, ref dMinY, ref dMaxX, ref dMaxY) == (int)enm_RET.ERR_FAIL)
				{
					return (int)enm_RET.ERR_FAIL;
				}
				//範囲内か確認
				if (dMinX < GetMinCorX() || dMinY < GetMinCorY())
				{
					return (int)enm_RET.ERR_FAIL;
				}

				if (dMaxX > GetMaxCorX() || dMaxY > Geo2DBase.GetMaxCorY())
				{
					return (int)enm_RET.ERR_FAIL;
				}
				return (int)enm_RET.SUCCESS;
			
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return (int)enm_RET.ERR_FAIL;;
			}
		}

    }
}
