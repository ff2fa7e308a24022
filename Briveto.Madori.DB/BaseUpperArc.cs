/*
 * Draws an arc with an arrow at one end: the arc is the inherited BaseEllipse of arc type, the
 * arrow a three-point BaseLines polyline held in Arrow. Angle1 and Angle2, in radians, are the
 * kept state; SetPara derives the inherited AngleStart and AngleEnd from them and rebuilds Arrow
 * from the radius and configured angles and lengths. The parameterised constructors, ChangePara,
 * Load, Disp, DragDisp, Mirror and Rotate call SetPara after changing data. Saving passes the
 * negated Angle1 and Angle2 through the base writer and loading negates them back.
 */
using System;
using System.IO;
using System.Windows;
using Briveto.Lib.XmlProfile;
using Briveto.Madori.Common;

namespace Briveto.Madori.DB
{
	/// <summary>
	///     BaseUpperArcuX͂`ԕ`ڍ󂯎B
	/// </summary>
	public class BaseUpperArc : BaseEllipse
	{
		// א}`F
		private BaseLines Arrow;

		/// <summary>
		/// pxݒ肷
		/// </summary>
		public double Angle1 { get; set; }

		/// <summary>
		/// pxݒ肷
		/// </summary>
		public double Angle2 { get; set; }

		/// <summary>
		///     RXgN^
		/// </summary>
		public BaseUpperArc()
		{
			// This form leaves Arrow empty and skips SetPara; the arrow is first built when Disp
			// or DragDisp runs.
			ElemID = BaseDef.EL_UPPERARC;
			DataKind = BaseDef.FIG_UPPERARC;
			ElemName = ElementName.NAME_UPPERARC;
			DispName = "";
			Type = EllipseType.Arc;

			CenterX = 0;
			CenterY = 0;
			RadiusX = 0;
			RadiusY = 0;
			AngleStart = 0;
			AngleEnd = 0;

			Arrow = new BaseLines();
			Arrow.DataKind = BaseDef.FIG_UPPERARC;
			Arrow.PosList.Clear();
			Arrow.PosNum = 0;

			Angle1 = 0;
			Angle2 = 0;
			DisplayName = "螺旋階段上り線";
		}

		/// <summary>
		/// ang1 and ang2 arrive in degrees and are stored as radians; here rad goes through
		/// Coord.ConvToUnitLength, while the point overloads use the plain center-to-pos distance
		/// as the radius.
		/// </summary>
		public BaseUpperArc(DispPoint center, double rad, double ang1, double ang2)
		{
			var geo = new BaseGeo();

			ElemID = BaseDef.EL_UPPERARC;
			DataKind = BaseDef.FIG_UPPERARC;
			ElemName = ElementName.NAME_UPPERARC;
			DispName = "";
			Type = EllipseType.Arc;

			CenterX = center.X;
			CenterY = center.Y;
			RadiusX = Coord.ConvToUnitLength(rad);
			RadiusY = Coord.ConvToUnitLength(rad);
			AngleStart = 0;
			AngleEnd = 0;

			Arrow = new BaseLines();
			Arrow.DataKind = BaseDef.FIG_UPPERARC;

			Angle1 = geo.GetDegreeToRadian(ang1);
			Angle2 = geo.GetDegreeToRadian(ang2);
			SetPara(Angle1, Angle2);
		}

		public BaseUpperArc(DispPoint center, DispPoint pos, double ang1, double ang2)
		{
			var geo = new BaseGeo();

			ElemID = BaseDef.EL_UPPERARC;
			DataKind = BaseDef.FIG_UPPERARC;
			ElemName = ElementName.NAME_UPPERARC;
			DispName = "";
			Type = EllipseType.Arc;

			CenterX = center.X;
			CenterY = center.Y;
			RadiusX = geo.GetLineLen(center, pos);
			RadiusY = RadiusX;
			AngleStart = 0;
			AngleEnd = 0;

			Arrow = new BaseLines();
			Arrow.DataKind = BaseDef.FIG_UPPERARC;
			Arrow.LineColor = PaletteManager.MainPalette_DefColor_Line;

			Angle1 = geo.GetDegreeToRadian(ang1);
			Angle2 = geo.GetDegreeToRadian(ang2);
			SetPara(Angle1, Angle2);
		}

		public void ChangePara(DispPoint center, double rad, double ang1, double ang2)
		{
			var geo = new BaseGeo();

			CenterX = center.X;
			CenterY = center.Y;
			RadiusX = Coord.ConvToUnitLength(rad);
			RadiusY = Coord.ConvToUnitLength(rad);

			Angle1 = geo.GetDegreeToRadian(ang1);
			Angle2 = geo.GetDegreeToRadian(ang2);
			SetPara(Angle1, Angle2);
		}

		public void ChangePara(DispPoint center, DispPoint pos, double ang1, double ang2)
		{
			var geo = new BaseGeo();

			CenterX = center.X;
			CenterY = center.Y;
			RadiusX = geo.GetLineLen(center, pos);
			RadiusY = RadiusX;

			Angle1 = geo.GetDegreeToRadian(ang1);
			Angle2 = geo.GetDegreeToRadian(ang2);
			SetPara(Angle1, Angle2);
		}

		/// <summary>
		/// ͂̊p߂
		/// </summary>
		private void SetPara(double ang1, double ang2)
		{
			var geo = new BaseGeo();
			var dPai = geo.GetDegreeToRadian((double)((decimal) ((XmlProfile) XmlInstance.XmlConfig).GetDatumDecimal(
				"作図パラメータ", "螺旋階段昇降記号角度", 300)));
			var dArrowAng1 = geo.GetDegreeToRadian((double)((decimal) ((XmlProfile) XmlInstance.XmlConfig).GetDatumDecimal(
				"作図パラメータ", "螺旋階段昇降記号矢印角度１", 0)));
			var dArrowAng2 = geo.GetDegreeToRadian((double)((decimal) ((XmlProfile) XmlInstance.XmlConfig).GetDatumDecimal(
				"作図パラメータ", "螺旋階段昇降記号矢印角度２", 100)));
			var dArrowLen1 = (double)((decimal) ((XmlProfile) XmlInstance.XmlConfig).GetDatumDecimal("作図パラメータ",
				"螺旋階段昇降記号矢印長さ１", 100));
			var dArrowLen2 = (double)((decimal) ((XmlProfile) XmlInstance.XmlConfig).GetDatumDecimal("作図パラメータ",
				"螺旋階段昇降記号矢印長さ２", 80));
			// point2 lies on the circle at ang1, point3 at ang1 − dPai, point4 midway between them
			// and point5 at ang2; AngleEnd and AngleStart are the directions from the center to
			// point2 and point3, so dPai sets how far before ang1 the arc begins.
			var point1 = new BasePoint(CenterX, CenterY);
			var point2 = new BasePoint(CenterX + Math.Cos(ang1)*RadiusX,
				CenterY + Math.Sin(ang1)*RadiusY);
			var point3 = new BasePoint(CenterX + Math.Cos(ang1 - dPai)*RadiusX,
				CenterY + Math.Sin(ang1 - dPai)*RadiusY);
			var point4 = new BasePoint((point2.X + point3.X)/2, (point2.Y + point3.Y)/2);
			var point5 = new BasePoint(CenterX + Math.Cos(ang2)*RadiusX,
				CenterY + Math.Sin(ang2)*RadiusY);

			AngleEnd = geo.GetLineAngle(point1, point2);
			AngleStart = geo.GetLineAngle(point1, point3);

			BasePoint startPoint;
			// These locals hide the Angle1 and Angle2 properties for the rest of the method, so
			// the arrow directions never overwrite the stored angles.
			double Angle1; // arrow point
			double Angle2;

			// Asks on which side of the line from the center through point4 point5 falls: -1 puts
			// the arrow at point3, the arc's start, and any other result at point2, its end, so
			// ang2 only chooses the arrow's end.
			int left = geo.GetLineLR2(point1, point4, point5);

			if (left == -1)
			{
				//  end to start direction
				startPoint = point3;
				Angle1 = ang1 - dPai + BaseDef.BASE_PAI/2.0 - dArrowAng1; // direction
				Angle2 = Angle1 + (BaseDef.BASE_PAI - dArrowAng2);
			}
			else
			{
				// start to end direction
				startPoint = point2;
				// The first leg follows the tangent at point2 turned by dArrowAng1 and the second
				// turns back by π − dArrowAng2; with ang1 = 0, dArrowAng1 = 0 and dArrowAng2 =
				// 100°, they head at −90° and −170°.
				Angle1 = ang1 - BaseDef.BASE_PAI/2.0 - dArrowAng1; // direction
				Angle2 = Angle1 - (BaseDef.BASE_PAI - dArrowAng2);
			}

			// The polyline is rebuilt from scratch each time: the arc end, point8 at dArrowLen1
			// along the first direction, then point9 at dArrowLen2 along the second, giving PosNum
			// 3.
			Arrow.PosList.Clear();
			Arrow.PosNum = 0;

			// _
			Arrow.PosList.Add(startPoint);

			// _
			var point8 = new BasePoint();
			geo.GetMakePointRag(startPoint, Angle1, dArrowLen1, ref point8);
			Arrow.PosList.Add(point8);

			// O_
			var point9 = new BasePoint();
			geo.GetMakePointRag(point8, Angle2, dArrowLen2, ref point9);
			Arrow.PosList.Add(point9);

			Arrow.PosNum = Arrow.PosList.Count;
		}

		public override BaseElement CreateCopy()
		{
			// The cast needs base.CreateCopy to return a BaseUpperArc; Arrow is replaced by a copy
			// so the two elements hold separate polylines.
			var copy = (BaseUpperArc) base.CreateCopy();

			copy.Arrow = (BaseLines) Arrow.CreateCopy();

			copy.Angle1 = Angle1;
			copy.Angle2 = Angle2;

			return copy;
		}

		public override void SetData(BaseElement srcElem, bool baseData = true)
		{
			base.SetData(srcElem, baseData);

			// Throws InvalidCastException unless srcElem is a BaseUpperArc; the arrow points are
			// copied into the existing Arrow.
			var src = (BaseUpperArc) srcElem;
			Arrow.SetData(src.Arrow);

			Angle1 = src.Angle1;
			Angle2 = src.Angle2;
		}

		public override string GetAttrToString()
		{
			var str = "" + base.GetAttrToString();

			return str;
		}

		/// <summary>
		///     I[o[ChFf[^t@Cɏo͂
		/// </summary>
		/// <param name="writer">o̓XgC^[</param>
		/// <returns>^U</returns>
		public override bool SaveDetail(StreamWriter writer)
		{
			// Angleێ
			var oldAngle1 = AngleStart;
			var oldAngle2 = AngleEnd;

			// BaseEllipse.SaveDetail()͕̉̉~Ɏpݒ
			AngleStart = Angle1*-1;
			AngleEnd = Angle2*-1;

			// The base writer stores AngleStart and AngleEnd, so during the call they hold the
			// negated Angle1 and Angle2, e.g. 0.5 written as −0.5; the derived bounds are put back
			// afterwards.
			var retbool = base.SaveDetail(writer);

			// Angle
			AngleStart = oldAngle1;
			AngleEnd = oldAngle2;

			return retbool;
		}

		/// <summary>
		///     Ǎ
		/// </summary>
		/// <param name="reader">ēXgC^[</param>
		/// <returns>^U</returns>
		public override bool Load(ref StreamReader reader)
		{
			var flg = base.Load(ref reader);

			if (flg)
			{
				// Undoes the save-time negation, so −0.5 read back gives Angle1 = 0.5; SetPara
				// then replaces the loaded bounds with derived ones. Nothing changes when the base
				// load fails.
				Angle1 = AngleStart*-1;
				Angle2 = AngleEnd*-1;

				SetPara(Angle1, Angle2);
			}

			return flg;
		}

		/// <summary>
		///     ʂɕ\
		/// </summary>
		public override void Disp()
		{
			if (!LayerShow)
				return;

			SetPara(Angle1, Angle2);

			base.Disp();

			// ̑
			Arrow.ElemNo = ElemNo;
			Arrow.baseDB = baseDB;
			Arrow.Disp();
		}

		public override void DragDisp()
		{
			SetPara(Angle1, Angle2);

			base.DragDisp();

			// ̑
			Arrow.ElemNo = ElemNo;
			Arrow.baseDB = baseDB;
			Arrow.DragDisp();
		}

		/// <summary>
		///     ʂɍ폜
		/// </summary>
		public override void UnDisp(string unDispName)
		{
			base.UnDisp(unDispName);

			// ̑
			if (Arrow.DispName != "")
				Arrow.UnDisp();
		}

		/// <summary>
		///     ړieO__̍Ƃj
		/// </summary>
		/// <param name="from">ړO_</param>
		/// <param name="to">ړ_</param>
		protected void MoveArrow(DispPoint from, DispPoint to)
		{
			var frompt = new UnitPoint(from.X, from.Y);
			var topt = new UnitPoint(to.X, to.Y);
			var vectX = topt.X - frompt.X;
			var vectY = topt.Y - frompt.Y;

			Arrow.Move(vectX, vectY);
		}

		public override void Move(double vectX, double vectY)
		{
			base.Move(vectX, vectY);
			Arrow.Move(vectX, vectY);
		}

		public override void Move(DispPoint from, SnapPoint to)
		{
			base.Move(from, to);

			Arrow.Move(from, to);
		}

		public override int GetVertexType(DispPoint pos1, SnapPoint pos2, ref double vectX, ref double vectY)
		{
			return base.GetVertexType(pos1, pos2, ref vectX, ref vectY);
		}

		public override void MoveVertex(DispPoint pos1, SnapPoint pos2)
		{
			base.MoveVertex(pos1, pos2);
		}

		public override void MoveVertex(double vectX, double vectY, int posNum)
		{
			base.MoveVertex(vectX, vectY, posNum);
		}

		public override void MoveVertexGroup(double vectX, double vectY, int posNum, double x1, double y1, double x2,
			double y2)
		{
			base.MoveVertexGroup(vectX, vectY, posNum, x1, y1, x2, y2);
		}

		public override int GetSideType(DispPoint pos1, SnapPoint pos2, ref double vectX, ref double vectY)
		{
			return base.GetSideType(pos1, pos2, ref vectX, ref vectY);
		}

		public override void MoveSide(DispPoint pos1, SnapPoint pos2)
		{
			base.MoveSide(pos1, pos2);
		}

		public override void MoveSide(double vectX, double vectY, int posNum)
		{
			base.MoveSide(vectX, vectY, posNum);
		}

		public override void MoveSideGroup(double vectX, double vectY, int posNum, double x1, double y1, double x2,
			double y2)
		{
			base.MoveSideGroup(vectX, vectY, posNum, x1, y1, x2, y2);
		}

		public override void Mirror(int mode, double vect)
		{
			base.Mirror(mode, vect);

			// Mode 0 maps θ to 2π − θ, mirroring in a horizontal line, and swaps the pair when
			// Angle1 < Angle2 to keep it increasing: 30° and 90° become 270° and 330°.
			if (mode == 0)
			{
				if (Angle1 < Angle2) // angleStart < angleEnd
				{
					var angle = Angle1;

					Angle1 = (BaseDef.BASE_PAI*2) - Angle2;
					Angle2 = (BaseDef.BASE_PAI*2) - angle;
				}
				else
				{
					Angle1 = (BaseDef.BASE_PAI*2) - Angle1;
					Angle2 = (BaseDef.BASE_PAI*2) - Angle2;
				}
			}
			else
			{
				// Other modes map θ to π − θ, mirroring in a vertical line, using the equivalent
				// 3π − θ above π to stay positive, so 200° becomes 340°; the swap works as in mode
				// 0.
				if (Angle1 < Angle2) // angleStart < angleEnd
				{
					var angle = Angle1;

					if (Angle2 <= BaseDef.BASE_PAI)
					{
						Angle1 = BaseDef.BASE_PAI - Angle2;
						Angle2 = BaseDef.BASE_PAI - angle;
					}
					else
					{
						Angle1 = (BaseDef.BASE_PAI*2) - (Angle2 - BaseDef.BASE_PAI);
						Angle2 = (BaseDef.BASE_PAI*2) - (angle - BaseDef.BASE_PAI);
					}
				}
				else
				{
					if (Angle1 <= BaseDef.BASE_PAI)
						Angle1 = BaseDef.BASE_PAI - Angle1;
					else
						Angle1 = (BaseDef.BASE_PAI*2) - (Angle1 - BaseDef.BASE_PAI);

					if (Angle2 <= BaseDef.BASE_PAI)
						Angle2 = BaseDef.BASE_PAI - Angle2;
					else
						Angle2 = (BaseDef.BASE_PAI*2) - (Angle2 - BaseDef.BASE_PAI);
				}
			}

			SetPara(Angle1, Angle2);
		}

		public override void Rotate(DispPoint pt, double ang)
		{
			var geo = new BaseGeo();

			// S_2
			var center = new BasePoint(CenterX, CenterY);
			// Only the center turns about pt and the angles advance by ang, given in degrees, e.g.
			// Angle1 = 0 turned by 90 becomes π/2; the radius stays and base.Rotate is not called.
			geo.GetRotePoint(ref center, pt, ang);
			CenterX = center.X;
			CenterY = center.Y;

			// Angle1,Angle22
			Angle1 += geo.GetDegreeToRadian(ang);
			Angle2 += geo.GetDegreeToRadian(ang);

			SetPara(Angle1, Angle2);
		}

		public override void ScalingElem(double dwScale, BasePoint pBasePnt)
		{
			base.ScalingElem(dwScale, pBasePnt);

			// the arrow of rising stair
			Arrow.ScalingElem(dwScale, pBasePnt);
		}
	}
}
