/*
 * Holds a room area element made of a polygon (Area) and a text label (Moji), and Moji is drawn
 * only when StringShow is set. SaveDetail writes four kinds of line in order: a header with the
 * vertex count and fill data, one line per vertex, a label attribute line, and the escaped label
 * text. Load reads them back in that order, then rebuilds the label's corner list and applies the
 * element's rotation. Bounds, hit tests, vertex and side edits, mirroring, rotation and scaling go
 * to Area alone, so the label takes no part in them.
 */
using System;
using System.IO;
using Briveto.Madori.Common;

namespace Briveto.Madori.DB
{
	public class BaseAreaRoom : BaseElement
	{
		/// <summary>
		/// When false, Disp, DragDisp and Echo draw only the polygon and skip Moji.
		/// </summary>
		public bool StringShow { get; set; }

		public BaseArea Area { get; set; }

		public BaseString Moji { get; set; }

		public BaseAreaRoom()
		{
			base.ElemID = BaseDef.FIG_AREAROOM;
			base.DataKind = 76;
			base.ElemName = "AREAROOM";
			base.DispName = "";
			this.Area = new BaseArea();
			this.Moji = new BaseString();
			// Area starts with an empty vertex list so Load can append vertices to it directly.
			this.Area.PosList = new global::System.Collections.Generic.List<BasePoint>();
			this.DisplayName = "領域平米";
		}

		public override BaseElement CreateCopy()
		{
			// The cast relies on base.CreateCopy producing a BaseAreaRoom; Area and Moji are then
			// replaced by their own CreateCopy results instead of keeping this instance's objects.
			BaseAreaRoom baseAreaRoom = (BaseAreaRoom)base.CreateCopy();
			baseAreaRoom.StringShow = this.StringShow;
			baseAreaRoom.Area = (BaseArea)this.Area.CreateCopy();
			baseAreaRoom.Moji = (BaseString)this.Moji.CreateCopy();
			return baseAreaRoom;
		}

		public override void SetData(BaseElement srcElem, bool baseData = true)
		{
			base.SetData(srcElem, baseData);
			// srcElem must be a BaseAreaRoom or this cast throws InvalidCastException; Area and
			// Moji are filled in place rather than replaced.
			BaseAreaRoom baseAreaRoom = (BaseAreaRoom)srcElem;
			this.StringShow = baseAreaRoom.StringShow;
			this.Area.SetData(baseAreaRoom.Area, true);
			this.Moji.SetData(baseAreaRoom.Moji, true);
		}

		public override string GetAttrToString()
		{
			string text = "";
			string elemAttrText = string.Concat(new string[]
			{
				text,
				base.GetAttrToString(),
				"\n=====領域(部屋)クラス=====",
				"\n文字表示ON/OFF = ",
				this.StringShow.ToString()
			});
			string prefixText = elemAttrText;
			string attrToString = this.Area.GetAttrToString();
			string attrToString2 = this.Moji.GetAttrToString();
			return prefixText + attrToString + attrToString2;
		}

		public override bool SaveDetail(StreamWriter writer)
		{
			if (new FileSave().IsCommentWrite())
			{
				writer.WriteLine("#   領域:頂点数,塗りつぶし有無,塗りつぶし色  次の行以降に頂点座標");
			}
			// The colour stays 0,0,0 unless FillFlag is non-zero, so an unfilled area with four
			// vertices is saved as "4,0,0,0,0".
			var array = new int[3];
			bool flag = this.Area.FillFlag != 0;
			if (flag)
			{
				Array.Copy(this.Area.FillColor, array, 3);
			}
			writer.WriteLine("{0},{1},{2},{3},{4}", this.Area.PosList.Count, this.Area.FillFlag, array[0], array[1], array[2]);
			for (int i = 0; i < this.Area.PosList.Count; i++)
			{
				// F0 rounds each coordinate to a whole number, so 12.6 is saved as 13.
				writer.WriteLine("{0:F0},{1:F0}", this.Area.PosList[i].X, this.Area.PosList[i].Y);
			}
			bool isCommentWrite = new FileSave().IsCommentWrite();
			if (isCommentWrite)
			{
				writer.WriteLine("#   文字列:左下:X,Y,width,height,中心:X,Y,角度,フォント名,ポイント,背景透明情報,文字種別情報,配置縦横情報 次行=文字列");
			}
			// The element's RotateAngle, not Moji's, is saved in radians with six decimals; Load
			// turns this field back into degrees for Moji.RotateAngle.
			double num = Coord.ConvToRadian(this.RotateAngle);
			writer.WriteLine("{0:F0},{1:F0},{2:F0},{3:F0},{4:F0},{5:F0},{6:F6},{7},{8:F6},{9},{10},{11}", new object[]
			{
				this.Moji.AnglePosX,
				this.Moji.AnglePosY,
				this.Moji.Width,
				this.Moji.Height,
				this.Moji.CenterX,
				this.Moji.CenterY,
				num,
				this.Moji.FontName,
				this.Moji.FontSize,
				this.Moji.BackTransPerent,
				this.Moji.KindInfo,
				this.Moji.DirectInfo
			});
			// The label text is written escaped, and Load reverses this with ReverseEscapeSequence
			// after reading.
			string value = this.Moji.ChangeEscapeSequence(this.Moji.Str);
			writer.WriteLine("{0}", value);
			return true;
		}

		public override bool Load(ref StreamReader reader)
		{
			string text = "";
			int num = 0;
			bool flag;
			try
			{
				for (;;)
				{
					text = reader.ReadLine();
					bool isEndOfFile = text == null;
					if (isEndOfFile)
					{
						break;
					}
					string firstChar = text.Substring(0, 1);
					// Lines starting with "#" (the comment lines SaveDetail may write) or "\0" are
					// skipped and not counted in num.
					bool isDataLine = firstChar.CompareTo("\0") != 0 && firstChar.CompareTo("#") != 0;
					if (isDataLine)
					{
						num += 1;
						string[] array = text.Split(new char[]
						{
							','
						});
						bool isHeaderLine = num == 1;
						if (isHeaderLine)
						{
							this.Area.PosNum = int.Parse(array[0]);
							this.Area.FillFlag = int.Parse(array[1]);
							this.Area.FillColor[0] = int.Parse(array[2]);
							this.Area.FillColor[1] = int.Parse(array[3]);
							this.Area.FillColor[2] = int.Parse(array[4]);
						}
						// With PosNum 4 the vertex lines are num 2 to 5 and the loop stops at 5;
						// with PosNum 0 the range is empty and the break below fires right after
						// the header.
						bool isVertexLine = num >= 2 && num <= 2 + this.Area.PosNum - 1;
						if (isVertexLine)
						{
							BasePoint basePoint = new BasePoint(double.Parse(array[0]), double.Parse(array[1]));
							bool skipPoint = false;
							// Only for a plain BaseArea, a point for which GetSamPoint with
							// tolerance 0.1 returns 0 against the last kept point is dropped, so
							// PosList can end up shorter than PosNum.
							bool isSameAsLastPoint = this.Area.GetType() == typeof(BaseArea) && 0 < this.Area.PosList.Count && new BaseGeo().GetSamPoint(this.Area.PosList[this.Area.PosList.Count - 1], basePoint, 0.1) == 0;
							if (isSameAsLastPoint)
							{
								skipPoint = true;
							}
							bool addPoint = !skipPoint;
							if (addPoint)
							{
								this.Area.PosList.Add(basePoint);
							}
						}
						bool isLastVertexLine = num == 2 + this.Area.PosNum - 1;
						if (isLastVertexLine)
						{
							break;
						}
					}
				}
				// The attributes follow the vertices, and LoadAttribute's result becomes the
				// return value unless the label part fails.
				flag = base.LoadAttribute(ref reader);
				// PosNum is set to the number of points actually kept; fewer than three marks the
				// element DataAbnormal, but loading continues.
				bool isCountWrong = this.Area.PosNum != this.Area.PosList.Count;
				if (isCountWrong)
				{
					this.Area.PosNum = this.Area.PosList.Count;
				}
				bool isTooFewPoints = this.Area.PosNum < 3;
				if (isTooFewPoints)
				{
					base.DataAbnormal = true;
				}
				Coord.GetMinMaxFromPointList(this.Area.PosList);
			}
			catch
			{
				// Any read or parse error in the polygon part ends loading at once with false,
				// before the label is touched.
				flag = false;
				return flag;
			}
			num = 0;
			try
			{
				for (;;)
				{
					string labelLine = new FileReadLine().GetReadLineSub(reader);
					bool isEndOfFile = labelLine == null;
					if (isEndOfFile)
					{
						break;
					}
					num += 1;
					string[] labelFields = labelLine.Split(new char[]
					{
						','
					});
					bool isLabelAttrLine = num == 1;
					if (isLabelAttrLine)
					{
						this.Moji.AnglePosX = double.Parse(labelFields[0]);
						this.Moji.AnglePosY = double.Parse(labelFields[1]);
						this.Moji.Width = double.Parse(labelFields[2]);
						this.Moji.Height = double.Parse(labelFields[3]);
						this.Moji.CenterX = double.Parse(labelFields[4]);
						this.Moji.CenterY = double.Parse(labelFields[5]);
						this.Moji.RotateAngle = Coord.ConvToDegree(double.Parse(labelFields[6]));
						this.Moji.FontName = labelFields[7];
						this.Moji.FontSize = double.Parse(labelFields[8]);
						this.Moji.BackTransPerent = int.Parse(labelFields[9]);
						this.Moji.KindInfo = int.Parse(labelFields[10]);
						this.Moji.DirectInfo = int.Parse(labelFields[11]);
					}
					bool isLabelTextLine = num == 2;
					if (isLabelTextLine)
					{
						// Because the line was split on commas, only the text before the first
						// comma is kept.
						this.Moji.Str = labelFields[0];
						break;
					}
				}
				flag = base.LoadAttribute(ref reader);
			}
			catch
			{
				// A failure here only sets the result to false; the font, text and corner setup
				// below still run.
				flag = false;
			}
			// A font name that IsUseFontNameJP maps to a different name is replaced by that name.
			string usableFontName = new FontManager().IsUseFontNameJP(this.Moji.FontName);
			bool isFontReplaced = this.Moji.FontName.CompareTo(usableFontName) != 0;
			if (isFontReplaced)
			{
				this.Moji.FontName = usableFontName;
			}
			try
			{
				// If reversing the escapes throws, Str keeps the escaped text as read.
				string unescapedStr = this.Moji.ReverseEscapeSequence(this.Moji.Str);
				this.Moji.Str = unescapedStr;
			}
			catch
			{
			}
			// For a kind that is not free, the Width and Height read from the file are overwritten
			// by CalcSize at scale 1.0 for the saved DirectInfo.
			bool isFixedKind = !this.Moji.IsKindInfoFree();
			if (isFixedKind)
			{
				double calcWidth = 0.0;
				double calcHeight = 0.0;
				this.Moji.CalcSize(this.Moji.DirectInfo, ref calcWidth, ref calcHeight, 1.0);
				this.Moji.Width = calcWidth;
				this.Moji.Height = calcHeight;
				// A KindInfo with fewer than three characters, such as 42 or -1, is recomputed
				// from the text; 100 is kept.
				bool isShortKindInfo = this.Moji.KindInfo.ToString().Length < 3;
				if (isShortKindInfo)
				{
					this.Moji.KindInfo = new FixdFontManager().getKindInfo(this.Moji.Str);
				}
			}
			// The corners go from the anchor through (x, y+h) and (x+w, y+h) to (x+w, y); with
			// anchor (0,0), width 100 and height 20 that is (0,0), (0,20), (100,20), (100,0),
			// before CorectArea and CheckVertical adjust them.
			this.Moji.StrPosList.Add(new BasePoint(this.Moji.AnglePosX, this.Moji.AnglePosY));
			this.Moji.StrPosList.Add(new BasePoint(this.Moji.AnglePosX, this.Moji.AnglePosY + this.Moji.Height));
			this.Moji.StrPosList.Add(new BasePoint(this.Moji.AnglePosX + this.Moji.Width, this.Moji.AnglePosY + this.Moji.Height));
			this.Moji.StrPosList.Add(new BasePoint(this.Moji.AnglePosX + this.Moji.Width, this.Moji.AnglePosY));
			this.Moji.CorectArea();
			this.Moji.StrPosList = this.Moji.CheckVertical(this.Moji.StrPosList);
			// The saved element angle is taken out of RotateAngle and applied through Rotate
			// around the label anchor, and this class's Rotate passes it to Area only.
			double rotateAngle = this.RotateAngle;
			this.RotateAngle = 0.0;
			DispPoint dispPoint = new DispPoint();
			dispPoint.X = this.Moji.AnglePosX;
			dispPoint.Y = this.Moji.AnglePosY;
			this.Rotate(dispPoint, rotateAngle);
			return flag;
		}

		public override void Disp()
		{
			// A hidden layer draws neither part, but DragDisp and Echo below do not check
			// LayerShow.
			bool flag = !base.LayerShow;
			if (!flag)
			{
				this.Area.Disp();
				bool stringShow = this.StringShow;
				if (stringShow)
				{
					this.Moji.Disp();
				}
			}
		}

		public override void DragDisp()
		{
			this.Area.DragDisp();
			bool stringShow = this.StringShow;
			if (stringShow)
			{
				this.Moji.DragDisp();
			}
		}

		public override void Echo()
		{
			this.Area.Echo();
			bool stringShow = this.StringShow;
			if (stringShow)
			{
				this.Moji.Echo();
			}
		}

		public override void Move(double vectX, double vectY)
		{
		}

		public override void Move(DispPoint from, SnapPoint to)
		{
		}

		public override void UnDisp(string unDispName)
		{
		}

		/// <summary>
		/// This and the overrides below pass straight to Area, so Moji is neither measured nor
		/// moved by them.
		/// </summary>
		public override BasePoints GetRectArea()
		{
			return this.Area.GetRectArea();
		}

		public override bool IsVertex(DispPoint pos)
		{
			return this.Area.IsVertex(pos);
		}

		public override bool IsSidePoint(DispPoint pos)
		{
			return this.Area.IsSidePoint(pos);
		}

		public override bool HitTest(DispPoint pos)
		{
			return this.Area.HitTest(pos);
		}

		public override bool TrapTest(BaseArea area)
		{
			return this.Area.TrapTest(area);
		}

		public override int GetVertexType(DispPoint pos1, SnapPoint pos2, ref double vectX, ref double vectY)
		{
			return this.Area.GetVertexType(pos1, pos2, ref vectX, ref vectY);
		}

		public override void MoveVertex(DispPoint pos1, SnapPoint pos2)
		{
			this.Area.MoveVertex(pos1, pos2);
		}

		public override void MoveVertex(double vectX, double vectY, int posNum)
		{
			this.Area.MoveVertex(vectX, vectY, posNum);
		}

		public override void MoveVertexGroup(double vectX, double vectY, int posNum, double x1, double y1, double x2, double y2)
		{
			this.Area.MoveVertexGroup(vectX, vectY, posNum, x1, y1, x2, y2);
		}

		public override int GetSideType(DispPoint pos1, SnapPoint pos2, ref double vectX, ref double vectY)
		{
			return this.Area.GetSideType(pos1, pos2, ref vectX, ref vectY);
		}

		public override void MoveSide(DispPoint pos1, SnapPoint pos2)
		{
			this.Area.MoveSide(pos1, pos2);
		}

		public override void MoveSide(double vectX, double vectY, int posNum)
		{
			this.Area.MoveSide(vectX, vectY, posNum);
		}

		public override void MoveSideGroup(double vectX, double vectY, int posNum, double x1, double y1, double x2, double y2)
		{
			this.Area.MoveSideGroup(vectX, vectY, posNum, x1, y1, x2, y2);
		}

		public override void Mirror(int mode, double vect)
		{
			this.Area.Mirror(mode, vect);
		}

		public override void Rotate(DispPoint pt, double ang)
		{
			this.Area.Rotate(pt, ang);
		}

		public override void ScalingElem(double dwScale, BasePoint pBasePnt)
		{
			this.Area.ScalingElem(dwScale, pBasePnt);
		}
	}
}
