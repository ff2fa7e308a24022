/*
 * Aligns the grid with a background image in two phases driven by CommandCounter. The first four
 * clicks, two image points and then their matching grid points, change the display scale by the
 * ratio of the two spans along the axis where the image points lie farther apart. Two more clicks,
 * an image point and its grid point, shift the coordinates by their difference and end the
 * command. Every click is stored and marked through MarkPointDisp at the index equal to
 * CommandCounter, and right-click pops the newest point and mark, restoring the scale when it
 * steps back from step 4.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Briveto.Madori.Common;
using Briveto.Madori.DB;
using Briveto.Madori.Framework.Dialog;

namespace Briveto.Madori.Framework.Command
{
    public class BaseCommandTraceResize : BaseCommand
    {
        /// <summary>
        /// Clicked points in click order: 0-1 are image points, 2-3 their grid points, 4 an image
        /// point and 5 its grid point.
        /// </summary>
        private List<Point> lstMouseDownPoint = new List<Point>();
        private List<BaseGroup> lstCrossMarkElem = new List<BaseGroup>();
        /// <summary>
        /// Half-size of each line of the cross marks, as an offset along both axes.
        /// </summary>
        public double crossLength = Coord.ConvToUnitLength(7);
        /// <summary>
        /// The scale in force before step 4 changed it, restored when stepping back to step 3.
        /// </summary>
        private double scaleBeforeResize = 1;
        /// <summary>
        /// Unlike the image-resize command, no precondition is checked; the constructor only shows
        /// the step 0 prompt.
        /// </summary>
        public BaseCommandTraceResize(MainPage page): base(page, "BaseCommandTraceResize") { SetStatusMessage(CommandCounter);}
        /// <summary>
        /// Steps 4 and 5 prompt for the alignment pair; counts outside 0-5 get the base text with
        /// the count appended, and the scrollbars are enabled only at step 0.
        /// </summary>
        public override void SetStatusMessage(int cnt)
        {
            string message = "";
            string baseMessage = "グリッドの拡大・縮小";
            switch (cnt)
            {
                case 0:
                    message = "グリッドを背景の下絵に合せます：下絵上の1点目を指示してください。(右クリックで操作終了)";
                    break;
                case 1:
                    message = "グリッドを背景の下絵に合せます：下絵上の2点目を指示してください。";
                    break;
                case 2:
                    message = "グリッドを背景の下絵に合せます：下絵上の1点目に対応するグリッド上の1点目を指示してください。";
                    break;
                case 3:
                    message = "グリッドを背景の下絵に合せます：下絵上の2点目に対応するグリッド上の2点目を指示してください。";
                    break;
                case 4:
                    message = "下絵をグリッドに合わせます：下絵上の1点を指示してください。";
                    break;
                case 5:
                    message = "下絵をグリッドに合わせます：下絵上の1点に対応するグリッド上の1点を指示してください。";
                    break;
                default:
                    message = baseMessage + "：???" + cnt;
                    break;
            }
            
            if (cnt != 0) message += "(右クリックでやり直し)";
            mainPage.SetStatusBarMessage(message);
            SetScrollbarStatus(cnt == 0);
        }
        #region MouseDown

		/// <summary>
		/// マウス左ボタン押し下げイベント
		/// </summary>
		/// <remarks></remarks>
		public override void BaseMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			System.Windows.Point pos = e.GetPosition((IInputElement)mainPageDB.Ink);
			
			MouseDownPos = pos;
			MarkPointDisp(pos);
			// Even steps always advance. Odd steps advance unless SamePointCheck matches the
			// second point of the pair to the first; in that case the new point and mark are
			// dropped and the prompt repeats.
			switch(CommandCounter)
			{
				case 0:
				case 2:
				case 4:
					break;
				case 1:
				case 3:
				case 5:
					if (SamePointCheck(lstMouseDownPoint[CommandCounter], lstMouseDownPoint[CommandCounter - 1]))
					{
						lstCrossMarkElem[CommandCounter].UnDisp();
						lstCrossMarkElem.RemoveAt(CommandCounter);
						lstMouseDownPoint.RemoveAt(CommandCounter);
						return;
					}
					break;
			}
			
			CommandCounter = CommandCounter + 1;
			SetStatusMessage(CommandCounter);
			
			
			// Display spans only pick the axis; the ratio itself uses the unit coordinates
			// returned by Coord.ConvToUnit for the four clicks.
			if (CommandCounter == 4)
			{
				foreach (BaseGroup elem in lstCrossMarkElem)
					elem.UnDisp();
			
				double mouseDown_DispDistX1 = System.Math.Abs(lstMouseDownPoint[1].X - lstMouseDownPoint[0].X);
				double mouseDown_DispDistY1 = System.Math.Abs(lstMouseDownPoint[1].Y - lstMouseDownPoint[0].Y);
				double mouseDown_DispDistX2 = System.Math.Abs(lstMouseDownPoint[3].X - lstMouseDownPoint[2].X);
				double mouseDown_DispDistY2 = System.Math.Abs(lstMouseDownPoint[3].Y - lstMouseDownPoint[2].Y);
			
				BasePoint oldX1Y1 = Coord.ConvToUnit(new BasePoint(0, 0), false, 1);
				oldX1Y1 = Coord.ConvToUnit(new BasePoint(lstMouseDownPoint[2].X, lstMouseDownPoint[2].Y), false, 0);
				BasePoint oldX2Y1 = Coord.ConvToUnit(new BasePoint(360, 0), false, 1);
				oldX2Y1 = Coord.ConvToUnit(new BasePoint(lstMouseDownPoint[3].X, lstMouseDownPoint[3].Y), false, 0);
				BasePoint newX1Y1 = Coord.ConvToUnit(new BasePoint(0, 0), false, 0);
				newX1Y1 = Coord.ConvToUnit(new BasePoint(lstMouseDownPoint[0].X, lstMouseDownPoint[0].Y), false, 0);
				BasePoint newX2Y1 = Coord.ConvToUnit(new BasePoint(360, 0), false, 0);
				newX2Y1 = Coord.ConvToUnit(new BasePoint(lstMouseDownPoint[1].X, lstMouseDownPoint[1].Y), false, 0);
			
				double oldUnitLength = 1;
				double newUnitLength = 1;
				double oldUnitLengthH = 1;
				double newUnitLengthH = 1;
				// If the image points are at least as far apart in X as in Y, the X spans are
				// used, otherwise the Y spans; for example, image points (10, 20) and (210, 60)
				// give 200 >= 40, so X is used. In either branch the first variable holds the
				// grid-point span and the second holds the image-point span.
				if (mouseDown_DispDistX1 >= mouseDown_DispDistY1)
				{
					oldUnitLength = System.Math.Abs(oldX2Y1.X - oldX1Y1.X);
					oldUnitLengthH = System.Math.Abs(newX2Y1.X - newX1Y1.X);
				}
				else
				{
					newUnitLength = System.Math.Abs(oldX2Y1.Y - oldX1Y1.Y);
					newUnitLengthH = System.Math.Abs(newX2Y1.Y - newX1Y1.Y);
				}
			
				double setScale = Coord.scale;
				// The ratio of image span to grid span is rounded to two decimals and divides the
				// current scale: a grid span of 900 and an image span of 1800 give 2.00, which
				// halves the scale. A zero span on either side leaves the scale unchanged.
				if (mouseDown_DispDistX1 >= mouseDown_DispDistY1)
				{
					if (oldUnitLength > 0 & oldUnitLengthH > 0)
					{
						double ikisakiBairitu = System.Math.Round(oldUnitLengthH / oldUnitLength, 2, MidpointRounding.AwayFromZero);
						setScale = Coord.scale / ikisakiBairitu;
					}
				}
				else
				{
					if (newUnitLength > 0 & newUnitLengthH > 0)
					{
						double ikisakiBairitu = System.Math.Round(newUnitLengthH / newUnitLength, 2, MidpointRounding.AwayFromZero);
						setScale = Coord.scale / ikisakiBairitu;
					}
				}
				scaleBeforeResize = Coord.scale;
				mainPage.newSetScale(setScale);
				mainPage.ReDispCommand(true, false, true);
			}
			
			// Offset from the grid point to the image point in display coordinates: image (300,
			// 200) and grid (280, 210) give ditX 20 and ditY -10, which are passed as (-20, -10),
			// with the X sign inverted and Y as is.
			if (CommandCounter == 6)
			{
				double ditX = (lstMouseDownPoint[4].X - lstMouseDownPoint[5].X);
				double ditY = (lstMouseDownPoint[4].Y - lstMouseDownPoint[5].Y);
				Coord.ConvToUnitLength(ditX);
				Coord.ConvToUnitLength(ditY);
				Coord.ConvToDisplayLength(ditX);
				Coord.ConvToDisplayLength(ditY);
				mainPage.SetCoordParameter(ditX * -1, ditY, 0, 0);
				mainPage.ReDispCommand(true, false, true);
				// Ending here also resets the trace palette selection through BaseEndCommand.
				BaseEndCommand();
			}
		}
		
		/// <summary>
		/// コマンド終了
		/// </summary>
		/// <remarks></remarks>
		public override void BaseEndCommand()
		{
			// Status is cleared before the base end logic runs, and the trace palette selection is
			// reset after it.
			this.Status = false;
			base.BaseEndCommand();
            PaletteManager.TraceModePalette.CmdNo = 0;
		}
		
		/// <summary>
		/// マウス右ボタン押し下げイベント
		/// </summary>
		/// <remarks></remarks>
		public override void BaseMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// The decremented counter indexes the newest point and mark; going below zero ends the
			// command through BaseEndCommand, which also resets the trace palette.
			CommandCounter -= 1;
		
			if (CommandCounter < 0)
			{
				BaseEndCommand();
				return;
			}
		
			lstCrossMarkElem[CommandCounter].UnDisp();
			lstCrossMarkElem.RemoveAt(CommandCounter);
			lstMouseDownPoint.RemoveAt(CommandCounter);
			// When stepping back from the scaled stage, the scale returns to its value before
			// step 4 and the marks hidden at step 4 are shown again.
			if (CommandCounter == 3)
			{
				mainPage.newSetScale(scaleBeforeResize);
				mainPage.ReDispCommand(true, false, true);
				foreach (BaseGroup elem in lstCrossMarkElem)
					elem.Disp();
			}
			SetStatusMessage(CommandCounter);
		}
		#endregion
		/// <summary>
		/// ＭＡＲＫ表示の設定をする
		/// </summary>
		/// <param name="pos">座標</param>
		/// <remarks></remarks>
		public override void MarkPointDisp(Point pos)
		{
			// Relies on the list count equalling CommandCounter before this Add, so index
			// CommandCounter is the point just added.
			lstMouseDownPoint.Add(new Point(pos.X, pos.Y));
		
			BaseLine newBaseLine = new BaseLine(new DispPoint(lstMouseDownPoint[CommandCounter].X, lstMouseDownPoint[CommandCounter].Y), new DispPoint(lstMouseDownPoint[CommandCounter].X, lstMouseDownPoint[CommandCounter].Y));
			BaseLine subBaseLine = new BaseLine(new DispPoint(lstMouseDownPoint[CommandCounter].X, lstMouseDownPoint[CommandCounter].Y), new DispPoint(lstMouseDownPoint[CommandCounter].X, lstMouseDownPoint[CommandCounter].Y));
		
			// This is the same X mark as in the image-resize command, with c = crossLength: one
			// line from (x+c, y+c) to (x-c, y-c) and one from (x-c, y+c) to (x+c, y-c).
			newBaseLine.X1 += crossLength;
			newBaseLine.Y1 += crossLength;
			newBaseLine.X2 -= crossLength;
			newBaseLine.Y2 -= crossLength;
			newBaseLine.LineType = 0;
			//新規線
			newBaseLine.LineColor = 255;
			//中色
		
			subBaseLine.X1 -= crossLength;
			subBaseLine.Y1 += crossLength;
			subBaseLine.X2 += crossLength;
			subBaseLine.Y2 -= crossLength;
			subBaseLine.LineType = 0;
			//新規線
			subBaseLine.LineColor = 255;
			//中色
		
			mainPageDB.AddElement(newBaseLine);
			mainPageDB.AddElement(subBaseLine);
		
			BaseGroup tempGroup = new BaseGroup();
			tempGroup.primList.Add(newBaseLine);
			tempGroup.primList.Add(subBaseLine);
			lstCrossMarkElem.Add((BaseGroup)tempGroup.CreateCopy());
			lstCrossMarkElem[CommandCounter].Disp();
		}
	}
}
