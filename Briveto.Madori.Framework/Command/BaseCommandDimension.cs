/*
 * Implements an interactive command that draws a dimension line whose value is typed as text
 * rather than measured. CommandCounter drives the steps. The first left click fixes the start and
 * adds a preview line that mouse moves redraw. The second click records the end, and its button
 * release opens a text box centered between the two points. A further left click, or Enter, with
 * non-empty text builds the dimension from the stored points and text, pushes undo and adds it to
 * the page data. Right clicks step the counter back, removing the preview and the text box, which
 * is found by its name.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using Briveto.Lib.XmlProfile;

using Briveto.Madori.DB;
using Briveto.Madori.Common;
using Briveto.Lib.CustomContorl;

namespace Briveto.Madori.Framework.Command
{
	/// <summary>
	/// 寸法線（文字指定）のクラス
	/// </summary>
	public class BaseCommandDimension : BaseCommand
	{
		/// <summary>
		/// 始点と終点の仮線
		/// </summary>
		BaseLine tmpLine;

		/// <summary>
		/// 寸法線文字入力ボックス
		/// </summary>
		TextBox tmpBox;

		/// <summary>
		/// マウスの終点
		/// </summary>
		Point dimensionEndPos;

		/// <summary>
		/// マウスアップしたかどうか
		/// </summary>
		bool checkMouseUp;
		/// <summary>
		/// Multiplier used together with the font size setting and the display scale to set the
		/// input box's font size.
		/// </summary>
		double FontSizeCorrectionValue = 1.33;

		/// <summary>
		/// 寸法線（文字指定）コマンドの初期設定
		/// </summary>
		/// <param name="page"></param>
		public BaseCommandDimension(MainPage page) : base(page, "BaseCommandDimension")
		{
			this.CommandMode = CommandType.BaseCommandDimension;
			this.SetStatusMessage(CommandCounter);
		}

		/// <summary>
		/// コマンドの終了
		/// </summary>
		public override void BaseEndCommand()
		{
			// Cleans up whatever the current step left behind. tmpLine and tmpBox may still be
			// null if the command ends before the first click or before the box was created.
			base.BaseEndCommand();

			if (tmpLine != null)
			{
				tmpLine.UnDisp();
			}

			tmpLine = null;

			// 確定せずに終わったときの寸法値入力ボックスを消す
			if (tmpBox != null)
			{
				mainPage.elemInkPresenter.Children.Remove(tmpBox);
			}
			PaletteManager.MainPaletteCmdNo = 0;
		}

		/// <summary>
		/// ステータスバーのメッセージ表示処理
		/// </summary>
		/// <param name="cnt"></param>
		public override void SetStatusMessage(int cnt)
		{
			string msg = "";

			switch (cnt)
			{
				case 0:
					msg = "寸法線：始点を指示してください(右クリックで操作終了)";
					break;

				case 1:
					msg = "寸法線：終点を指示してください";
					break;

				case 2:
					msg = "寸法線：寸法値を入力してください";
					break;

				default:
					msg = "寸法線：???" + cnt;
					break;
			}

			// Every step after the first appends a hint that a right click redoes the step.
			if (cnt != 0)
			{
				msg += "(右クリックでやり直し)";
			}

			mainPage.SetStatusBarMessage(msg);
			// Scrolling is enabled only at step 0, while no point is pending.
			this.SetScrollbarStatus((cnt == 0) ? true : false);
		}

		/// <summary>
		/// マウスの左ボタンが押されたときの処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public override void BaseMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			Point pos = e.GetPosition(mainPageDB.Ink);

			switch (CommandCounter)
			{
				case 0:
					MouseDownPos = pos;
					tmpLine = new BaseLine();
					mainPageDB.AddElement(tmpLine);
					// Clears the gate so that releasing this first click does not open the input
					// box. Only the step-1 press sets it again.
					this.checkMouseUp = false;
					CommandCounter++;
					break;

				case 1:
					// A second click on the start point is ignored, and the counter stays at 1.
					if (this.SamePointCheck(this.MouseDownPos, pos))
					{
						return;
					}

					// The counter is not advanced here. The matching button-up creates the text
					// box and moves the counter to 2.
					dimensionEndPos = pos;
					checkMouseUp = true;

					Coord.ConvToDisplay(new BasePoint(MouseDownPos.X, MouseDownPos.Y));
					Coord.ConvToDisplay(new BasePoint(pos.X, pos.Y));

					new DispPoint(MouseDownPos.X, MouseDownPos.Y);
					new DispPoint(pos.X, pos.Y);
					break;

				case 2:
					// Committing requires some text, so a click with an empty box only puts focus
					// back on it.
					if (this.tmpBox.Text == "") // 文字が記載されていない場合、強制入力させる
					{
						tmpBox.Focus();
						return;
					}

					tmpLine.UnDisp();
					// AddElement ignores this point and builds the dimension from MouseDownPos and
					// dimensionEndPos.
					AddElement(pos);
					TextBox box = LogicalTreeHelper.FindLogicalNode(mainPage.elemInkPresenter, "DimTextBOX") as TextBox;

					if (box != null)
					{
						mainPage.elemInkPresenter.Children.Remove(box);
					}

					// Returns to step 0 so another dimension can be drawn. Unlike the Enter path,
					// it does not call BaseEndCommand.
					CommandCounter = 0;
					Status = false;
					break;

				default:
					break;
			}

			this.SetStatusMessage(CommandCounter);
		}

		/// <summary>
		/// マウスの左ボタンが離されたときの処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public override void BaseMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Only the release of the end-point click, which set checkMouseUp, continues past
			// here.
			if (!this.checkMouseUp)
			{
				return;
			}

			Point pos = e.GetPosition(mainPageDB.Ink);

			if (CommandCounter == 1)
			{
				#region 文字入力用操作
				this.tmpBox = new TextBox();
				this.tmpBox.MaxLength = 10;

				// The int cast drops any fraction, so 10.5 becomes 10. The same truncated size is
				// used when measuring at the later step.
				double fontSize = (int)DialogManager.StringSettingDialog_FontSize;
				this.tmpBox.FontSize = fontSize * this.FontSizeCorrectionValue * Coord.GetScale(0);

				FontManager fm = new FontManager();
				string fontFamilyEN = fm.GetFontNameJPToEN(DialogManager.StringSettingDialog_FontFamily);
				this.tmpBox.FontFamily = new FontFamily(fontFamilyEN);

				double w = 0;
				double h = 0;
				TextBoxEx box2 = new TextBoxEx();
				// Measures a ten-digit string so the box fits the longest allowed entry (MaxLength
				// 10); w and h receive the result.
				box2.GetTextSizeWh("0123456789", fontFamilyEN, fontSize, 0, 0, Coord.GetScale(0), ref w, ref h);

				this.tmpBox.IsEnabled = true;
				this.tmpBox.IsTabStop = true;
				this.tmpBox.Visibility = Visibility.Visible;

				this.tmpBox.Text = "";
				this.tmpBox.Width = w + 8;
				this.tmpBox.Height = h + 8;
				// Centers the box on the midpoint. Example: start (100,50), end (300,150), w=80,
				// h=20 gives left 200-40=160 and top 100-10=90, in a box 88 wide and 28 high.
				this.tmpBox.Margin = new Thickness((MouseDownPos.X + pos.X) / 2 - w/2, (MouseDownPos.Y + pos.Y) / 2 - h/2, 0, 0);
				// The clean-up code elsewhere finds the box by this name in order to remove it.
				this.tmpBox.Name = "DimTextBOX";
				this.tmpBox.PreviewKeyDown += new KeyEventHandler(TmpBox_PreviewKeyDown);

				mainPage.elemInkPresenter.Children.Add(this.tmpBox);
				this.tmpBox.Focus();
				this.tmpBox.UpdateLayout();

				#endregion

				this.checkMouseUp = false;
				CommandCounter++;
			}

			this.SetStatusMessage(CommandCounter);
		}

		/// <summary>
		/// 文字入力中のキー操作
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TmpBox_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return)
			{
				if (this.tmpBox.Text == "")
				{
					return;
				}

				tmpLine.UnDisp();
				// The point argument is not used by AddElement.
				AddElement(new Point(0, 0));

				TextBox box = LogicalTreeHelper.FindLogicalNode(mainPage.elemInkPresenter, "DimTextBOX") as TextBox;

				if (box != null)
				{
					mainPage.elemInkPresenter.Children.Remove(box);
				}

				this.CommandCounter = 0;
				this.Status = false;

				#region 寸法線（数値）終了処理

				this.SetStatusMessage(this.CommandCounter);
				mainPage.SetStatusBarMessage("コマンドを選択してください。");
				// BaseEndCommand also removes tmpBox again and resets MainPaletteCmdNo, ending the
				// command instead of starting another dimension.
				this.BaseEndCommand();

				#endregion
			}
		}

		/// <summary>
		/// マウスが移動されたときの処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public override void BaseMouseMove(object sender, MouseEventArgs e)
		{
			Point pos = e.GetPosition(mainPageDB.Ink);

			switch (CommandCounter)
			{
				case 1:
					// Erases the previous preview, then redraws from the fixed start to the
					// current cursor position.
					tmpLine.UnDisp();
					tmpLine.SetPoint(new SnapPoint(MouseDownPos.X, MouseDownPos.Y), new SnapPoint(pos.X, pos.Y));
					tmpLine.DragDisp();
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// 右クリックされた時の処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public override void BaseMouseRightButtonDown(object sender, MouseButtonEventArgs e)
		{
			Point pos = e.GetPosition(mainPageDB.Ink);

			if (tmpLine != null)
			{
				tmpLine.UnDisp();
			}

			tmpLine = null;

			TextBox box = LogicalTreeHelper.FindLogicalNode(mainPage.elemInkPresenter, "DimTextBOX") as TextBox;
			if (box != null)
			{
				mainPage.elemInkPresenter.Children.Remove(box);
			}
			
			// Steps back one stage. From 2 it goes to 1 (re-pick the end), from 1 to 0 (re-pick
			// the start), and from 0 to -1, which sets Status to false.
			CommandCounter--;

			if (CommandCounter < 0)
			{
				Status = false;
			}
			else
			{
				SetStatusMessage(CommandCounter);

				if (CommandCounter == 1)
				{
					// Rebuilds a zero-length preview at the start point so the next mouse move
					// stretches it again. The end must be clicked again.
					tmpLine = new BaseLine(new SnapPoint(MouseDownPos.X, MouseDownPos.Y), new SnapPoint(MouseDownPos.X, MouseDownPos.Y));
					mainPageDB.AddElement(tmpLine);
				}
			}
		}

		/// <summary>
		/// 寸法線を追加する
		/// </summary>
		/// <param name="pos"></param>
		public override void AddElement(Point pos)
		{
			SnapPoint S = new SnapPoint(MouseDownPos.X, MouseDownPos.Y);
			SnapPoint E = new SnapPoint(this.dimensionEndPos.X, this.dimensionEndPos.Y);
			BaseDimension line = new BaseDimension(S, E);// 寸法線

			#region 寸法線設定（線性）

			line.LineType = 0;
			line.LineColor = 0;
			line.LineWidth = PaletteManager.MainPalette_LineBold;
			line.DataKind = 8;
			line.arrowMode = 3;
			line.arrowType = 1;

			#endregion

			XmlProfile config = XmlInstance.XmlConfig as XmlProfile;
			// The distance comes from the MadoriData/SunPoDist entry of the XML config.
			line.Dist = (double)config.GetDatumDecimal("MadoriData", "SunPoDist", 0);// 寸法を入力したときの距離

			line.SetParaValue(this.tmpBox.Text, DialogManager.StringSettingDialog_FontFamily, DialogManager.StringSettingDialog_FontSize);
			// The undo stack is pushed before the dimension is added to the DB, and the display is
			// refreshed afterwards.
			mainPage.AddUndoStack(mainPageDB, true);
			mainPageDB.AddDB(line);
			mainPage.ReDispCommand(true, false, true);
			
		}
	}
}
