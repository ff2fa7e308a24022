/*
 * Represents a background image element drawn as a WPF Image. Both its bounds and its drawing
 * depend on CommonValue.m_bBackImageShowMode: while that flag is set, the element reports an empty
 * rectangle and Disp draws nothing. Otherwise Disp sizes, rotates, fades and positions the
 * element's Image, then adds it to GetInkP().Children under a name that is kept in DispName.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Briveto.Madori.Common;

namespace Briveto.Madori.DB
{
	public class BaseBackgroundImage : BaseImage
	{
		public BaseBackgroundImage()
		{
			base.ElemID = BaseDef.FIG_BACKIMAGE;
			base.DataKind = 75;
			base.ElemName = "BACKIMAGE";
			base.DispName = "";
			this.DisplayName = "下絵画像";
		}

		public override BaseElement CreateCopy()
		{
			return (BaseBackgroundImage)base.CreateCopy();
		}

		public override void SetData(BaseElement srcElem, bool baseData = true)
		{
			base.SetData(srcElem, baseData);
			// srcElem must be a BaseBackgroundImage, and img is assigned by reference, so both
			// elements then share one Image object.
			BaseBackgroundImage baseBackgroundImage = (BaseBackgroundImage)srcElem;
			this.BaseX = baseBackgroundImage.BaseX;
			this.BaseY = baseBackgroundImage.BaseY;
			this.Trans = baseBackgroundImage.Trans;
			this.RotateAngle = baseBackgroundImage.RotateAngle;
			this.Height = baseBackgroundImage.Height;
			this.Width = baseBackgroundImage.Width;
			this.img = baseBackgroundImage.img;
			// this.PosList must hold at least as many points as the source list, or the indexing
			// throws.
			for (int i = 0; i < baseBackgroundImage.PosList.Count; i++)
			{
				this.PosList[i].SetData(baseBackgroundImage.PosList[i], true);
			}
		}

		public override string GetAttrToString()
		{
			string text = "";
			return string.Concat(new string[]
			{
				text,
				base.GetAttrToString(),
				"\n=====下絵クラス=====",
				"\n左下X = ",
				this.BaseX.ToString(),
				"\n左下Y = ",
				this.BaseY.ToString(),
				"\n透明度 = ",
				this.Trans.ToString(),
				"\n角度 = ",
				this.RotateAngle.ToString(),
				"\n高さ = ",
				this.Height.ToString(),
				"\n幅 = ",
				this.Width.ToString()
			});
		}

		public override BasePoints GetRectArea()
		{
			bool bBackImageShowMode = CommonValue.m_bBackImageShowMode;
			BasePoints result;
			if (bBackImageShowMode)
			{
				// The minimum corner lies above the maximum corner (int.MaxValue against
				// int.MinValue), which gives an empty rectangle with no extent.
				double x = 2147483647.0;
				double y = 2147483647.0;
				double x2 = -2147483648.0;
				double y2 = -2147483648.0;
				result = new BasePoints(new BasePoint(x, y), new BasePoint(x2, y2));
			}
			else
			{
				result = base.GetRectArea();
			}
			return result;
		}

		public override void Disp()
		{
			bool flag = !base.LayerShow;
			if (!flag)
			{
				try
				{
					bool bBackImageShowMode = CommonValue.m_bBackImageShowMode;
					if (bBackImageShowMode)
					{
						return;
					}
					// The image is skipped when Coord.CheckDrawing rejects its box.
					bool isOutsideDrawing = !Coord.CheckDrawing(this.BaseX, this.BaseY, this.BaseX + this.Width, this.BaseY + this.Height);
					if (isOutsideDrawing)
					{
						return;
					}
					new UnitPoint(this.BaseX, this.BaseY);
					var list = new global::System.Collections.Generic.List<UnitPoint>();
					for (int i = 0; i < this.PosList.Count; i++)
					{
						list.Add(new UnitPoint(this.PosList[i].X, this.PosList[i].Y));
					}
					Image image = this.img;
					image.Stretch = Stretch.Fill;
					image.Width = Coord.ConvToDisplayLength(this.Width);
					image.Height = Coord.ConvToDisplayLength(this.Height);
					RotateTransform rotateTransform = new RotateTransform();
					// WPF's RotateTransform turns positive angles clockwise on screen, hence the
					// sign flip.
					rotateTransform.Angle = this.RotateAngle * -1.0;
					image.RenderTransform = rotateTransform;
					// The second PosList point, used without conversion, sets the top-left margin,
					// so PosList needs at least two points; a shorter list throws and the catch
					// below handles it.
					image.Margin = new Thickness(list[1].X, list[1].Y, 0.0, 0.0);
					bool isShowModeOff = !CommonValue.m_bBackImageShowMode;
					if (isShowModeOff)
					{
						// The opacity is a percentage from the profile, 75 by default, which gives
						// 0.75.
						int num = (int)((Briveto.Lib.XmlProfile.XmlProfile)XmlInstance.XmlConfig).GetDatumDecimal("BackgroundImage", "OpacityImage", new decimal(75));
						image.Opacity = num / 100.0;
					}
					else
					{
						int fullOpacityPercent = 100;
						image.Opacity = fullOpacityPercent / 100.0;
					}
					// DispName records the name ElemName+ElemNo, and the catch clears DispName
					// when any step fails.
					image.Name = this.ElemName + this.ElemNo;
					this.DispName = image.Name;
					image.UpdateLayout();
					// With hit testing off, mouse input passes through the image to whatever lies
					// beneath it.
					image.IsHitTestVisible = false;
					base.GetInkP().Children.Add(image);
				}
				catch
				{
					this.DispName = "";
				}
			}
		}
	}
}
