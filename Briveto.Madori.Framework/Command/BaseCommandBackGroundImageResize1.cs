/*
 * Rescales the background image from two pairs of clicks: two points on the image, then the two
 * grid points they should land on. Each click goes through MarkPointDisp, which stores the point
 * and draws a cross mark at the list index equal to CommandCounter. The point list, the mark list
 * and the counter must therefore move together, and right-click pops the newest entry from both
 * lists. After the fourth accepted click, the per-axis ratio of grid span to image span scales the
 * image width and height within configured size limits, and the command ends.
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
    public class BaseCommandBackGroundImageResize1 : BaseCommand
    {
        /// <summary>
        /// Half-size of each cross mark: each line of the X reaches this far from the clicked point
        /// along both axes.
        /// </summary>
        public double crossLength = Coord.ConvToUnitLength(7);

        /// <summary>
        /// Clicked points in click order; indexes 0 and 1 are image points, and 2 and 3 are the
        /// matching grid points.
        /// </summary>
        private List<Point> lstMouseDownPoint = new List<Point>();
        /// <summary>
        /// Cross marks kept parallel to lstMouseDownPoint, one per stored point at the same index.
        /// </summary>
        private List<BaseGroup> lstCrossMarkElem = new List<BaseGroup>();
        public BaseCommandBackGroundImageResize1(MainPage page) : base(page, "BaseCommandBackGroundImageResize1") { 
		// With no element of data kind 401 (the kind later cast to BaseBackgroundImage), the
		// command warns, clears the palette selection and disables itself before fitting the view
		// or showing any prompt.
		if (mainPage.MainDB.GetElemToDataKind(401).Count == 0) {
			CalsarixMessageDialog dialog = new CalsarixMessageDialog("下絵が読込まれていません。", MessageBoxButton.OK, MessageBoxImage.Warning, "ＯＫ");
			dialog.Owner = mainPage;
			dialog.ShowDialog();
			PaletteManager.BackImagePalette.CmdNo = 0;
			Status = false;
			return;
		}
		mainPage.FuncFit(false, false, true);
		SetStatusMessage(CommandCounter);
	}
        /// <summary>
        /// Steps 0 to 3 prompt for image point 1, image point 2, then the matching grid points; any
        /// other count falls back to the base text with the count appended. Every step after 0 adds
        /// the right-click retry hint, and the scrollbars are enabled only at step 0.
        /// </summary>
        public override void SetStatusMessage(int cnt)
        {

            string message = "";
            string baseMessage = "下絵の変形";
            switch (cnt)
            {
                case 0:
                    message = "下絵を変形します：下絵上の1点目を指示してください。(右クリックで操作終了)";
                    break;
                case 1:
                    message = "下絵を変形します：下絵上の2点目を指示してください。";
                    break;
                case 2:
                    message = "下絵を変形します：下絵上の1点目に対応するグリッド上の1点目を指示してください。";
                    break;
                case 3:
                    message = "下絵を変形します：下絵上の2点目に対応するグリッド上の2点目を指示してください。";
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
        public override void BaseMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			System.Windows.Point pos = e.GetPosition((IInputElement)mainPageDB.Ink);
			
			MouseDownPos = pos;
			// The point is stored and marked before the step check, so here the list holds
			// CommandCounter + 1 points and the newest is at index CommandCounter.
			MarkPointDisp(pos);
			switch(CommandCounter)
			{
				case 0:
				case 2:
				case 4:
					CommandCounter = CommandCounter + 1;
					SetStatusMessage(CommandCounter);
					break;
				case 1:
				case 3:
				case 5:
					// At the second point of a pair, a click that SamePointCheck matches to the
					// pair's first point is discarded: its mark and point are removed and the
					// counter stays, so the same prompt repeats.
					if (SamePointCheck(lstMouseDownPoint[CommandCounter], lstMouseDownPoint[CommandCounter - 1]))
					{
						lstCrossMarkElem[CommandCounter].UnDisp();
						lstCrossMarkElem.RemoveAt(CommandCounter);
						lstMouseDownPoint.RemoveAt(CommandCounter);
						return;
					}
					else
					{
						CommandCounter = CommandCounter + 1;
						SetStatusMessage(CommandCounter);
					}
					break;
			}
			
			// Four accepted clicks complete both pairs; the marks are hidden and the image is
			// resized.
			if (CommandCounter == 4)
			{
				foreach (BaseGroup elem in lstCrossMarkElem)
					elem.UnDisp();
			
				// Spans are measured in display coordinates: X1/Y1 between the two image points,
				// X2/Y2 between the two grid points.
				double mouseDown_DispDistX1 = System.Math.Abs(lstMouseDownPoint[1].X - lstMouseDownPoint[0].X);
				double mouseDown_DispDistY1 = System.Math.Abs(lstMouseDownPoint[1].Y - lstMouseDownPoint[0].Y);
				double mouseDown_DispDistX2 = System.Math.Abs(lstMouseDownPoint[3].X - lstMouseDownPoint[2].X);
				double mouseDown_DispDistY2 = System.Math.Abs(lstMouseDownPoint[3].Y - lstMouseDownPoint[2].Y);
			
				// A span under 3 in either pair leaves that axis at ratio 1, which avoids dividing
				// by a near-zero span; otherwise the ratio is grid span over image span. For
				// example, image points 200 apart in X with grid points 300 apart give a width
				// ratio of 1.5, while an image Y span of 2 keeps the height unchanged.
				double newUnitLengthW = 1;
				//幅の拡大・縮小率
				double newUnitLengthH = 1;
				//高さの拡大・縮小率
				double hihaniX1 = 3;
				double hihaniX2 = 3;
				double hihaniY1 = 3;
				double hihaniY2 = 3;
			
				//Ｘ方向の拡大・縮小率
				if (mouseDown_DispDistX1 < hihaniX1 || mouseDown_DispDistX2 < hihaniX2)
					newUnitLengthW = 1;
				else
					newUnitLengthW = mouseDown_DispDistX2 / mouseDown_DispDistX1;
			
				//Ｙ方向の拡大・縮小率
				if (mouseDown_DispDistY1 < hihaniY1 || mouseDown_DispDistY2 < hihaniY2)
					newUnitLengthH = 1;
				else
					newUnitLengthH = mouseDown_DispDistY2 / mouseDown_DispDistY1;
			
				// Only the first element of kind 401 is resized.
				BaseBackgroundImage bkImg = (BaseBackgroundImage)mainPage.MainDB.GetElemToDataKind(401)[0];
			
				//新しい幅と高さ
				double newW = bkImg.Width * newUnitLengthW;
				double newH = bkImg.Height * newUnitLengthH;
			
				// Limits are configured as multiples of UnitSyaku; with the defaults 100, 1 and
				// 360 the maximum is 36000 and the minimum 360, so a new width of exactly 36000 is
				// rejected while 360 is accepted.
				int unitSyaku = (int)XmlInstance.XmlConfig.GetDatumDecimal("MadoriData", "UnitSyaku", 360);
				int maxSize = (int)XmlInstance.XmlConfig.GetDatumDecimal("BackgroundImage", "MaxShowSize", 100);
				int minSize = (int)XmlInstance.XmlConfig.GetDatumDecimal("BackgroundImage", "MinShowSize", 1);
				maxSize *= unitSyaku;
				minSize *= unitSyaku;
			
				// Either limit violation shows an error, resets the counter, drops the marks and
				// ends the command without changing the image.
				if (newW >= maxSize || newH >= maxSize)
				{
					CalsarixMessageDialog dialog = new CalsarixMessageDialog("サイズが最大値を超えました。", MessageBoxButton.OK, MessageBoxImage.Error, "ＯＫ");
					dialog.Owner = mainPage;
					dialog.ShowDialog();
					CommandCounter = 0;
					this.Status = false;
					lstCrossMarkElem.Clear();
					PaletteManager.BackImagePalette.CmdNo = 0;
					return;
				}
				else if (newW < minSize || newH < minSize)
				{
					CalsarixMessageDialog dialog = new CalsarixMessageDialog("サイズが最少値を超えました。", MessageBoxButton.OK, MessageBoxImage.Error, "ＯＫ");
					dialog.Owner = mainPage;
					dialog.ShowDialog();
					CommandCounter = 0;
					this.Status = false;
					lstCrossMarkElem.Clear();
					PaletteManager.BackImagePalette.CmdNo = 0;
					return;
				}
				else
				{
					// The undo snapshot is taken before width and height change so undo returns to
					// the previous size; MakePosList runs after both dimensions are set, so it
					// sees the new values.
					mainPage.AddUndoStack(mainPageDB);
			
					bkImg.Width = newW;
					bkImg.Height = newH;
					bkImg.MakePosList();
			
					mainPage.FuncFit(false, false, true);
					this.Status = false;
				}
			}
		}
		#endregion
		
		#region MouseRightButtonDown

		/// <summary>
		/// マウス右ボタン押し下げイベント
		/// </summary>
		/// <remarks></remarks>
		public override void BaseMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// The counter drops first, so it becomes the index of the newest stored point and
			// mark, which are then removed; right-clicking at step 0 ends the command instead.
			CommandCounter -= 1;
		
			if (CommandCounter < 0)
			{
                this.Status = false;
				return;
			}
		
			lstCrossMarkElem[CommandCounter].UnDisp();
			lstCrossMarkElem.RemoveAt(CommandCounter);
			lstMouseDownPoint.RemoveAt(CommandCounter);
			SetStatusMessage(CommandCounter);
		}
		#endregion
		protected override void SetSnapMode()
		{
			// Snap mode for this command comes from configuration and defaults to 0.
			int newMode = (int)XmlInstance.XmlConfig.GetDatumDecimal("CommandSnap", "BackImgResizeLockSnap", 0);
			ChangeSnap(newMode);
		}
		/// <summary>
		/// ＭＡＲＫ表示の設定をする
		/// </summary>
		/// <param name="pos">座標</param>
		/// <remarks></remarks>
		public override void MarkPointDisp(Point pos)
		{
			// Callers rely on the list count equalling CommandCounter before this Add, so the new
			// point sits at index CommandCounter.
			lstMouseDownPoint.Add(new Point(pos.X, pos.Y));
			
			BaseLine newBaseLine = new BaseLine(new DispPoint(lstMouseDownPoint[CommandCounter].X, lstMouseDownPoint[CommandCounter].Y), new DispPoint(lstMouseDownPoint[CommandCounter].X, lstMouseDownPoint[CommandCounter].Y));
			BaseLine subBaseLine = new BaseLine(new DispPoint(lstMouseDownPoint[CommandCounter].X, lstMouseDownPoint[CommandCounter].Y), new DispPoint(lstMouseDownPoint[CommandCounter].X, lstMouseDownPoint[CommandCounter].Y));
			
			// With crossLength c and a click at (x, y), the first line runs from (x+c, y+c) to
			// (x-c, y-c) and the second from (x-c, y+c) to (x+c, y-c), forming an X centred on the
			// click.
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
