/*
 * An image element that keeps an unrotated bottom-left corner, a size and an angle, and derives
 * four rotated corners from them for bounds, hit tests and trap tests. Moves shift only the
 * corners, so Rotate and SaveDetail first recover BaseX and BaseY from the top-left corner. Disp
 * places the WPF Image at the top-left corner and rotates it there. The saved form is one line of
 * numbers and one line of PNG data in Base64, followed by the base attribute line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Briveto.Madori.Common;

namespace Briveto.Madori.DB
{
    /// <summary>
    /// 画像要素（#74）。BaseX,BaseY は左下の単位座標、Width,Height は単位長さ。
    /// PosList は 左下・左上・右上・右下 の四隅で、左上を中心に RotateAngle だけ回した位置
    /// （表示では画像の左上に置き、左上を中心に回すため）
    /// </summary>
    public class BaseImage : BaseElement
    {
        public double BaseX;
        public double BaseY;
        public double Width;
        public double Height;
        /// <summary>透明度</summary>
        public double Trans;
        /// <summary>表示する画像</summary>
        public Image img = new Image();
        /// <summary>四隅の座標</summary>
        public List<BasePoint> PosList = new List<BasePoint>();

        public BaseImage()
        {
            ElemID = BaseDef.FIG_IMAGE;
            DataKind = BaseDef.FIG_IMAGE;
            ElemName = ElementName.NAME_IMAGE;
            DispName = "";
            DisplayName = "画像";
        }

        /// <summary>
        /// BaseX, BaseY, Width, Height, RotateAngle から四隅を作り直す
        /// </summary>
        public void MakePosList()
        {
            // The top-left corner is the pivot, so rotation leaves it in place and PosList[1]
            // equals (BaseX, BaseY + Height); SetBaseFromPosList relies on this.
            BasePoint topLeft = new BasePoint(BaseX, BaseY + Height);
            PosList = new List<BasePoint>()
            {
                new BasePoint(BaseX, BaseY),
                new BasePoint(BaseX, BaseY + Height),
                new BasePoint(BaseX + Width, BaseY + Height),
                new BasePoint(BaseX + Width, BaseY)
            };
            BaseGeo geo = new BaseGeo();
            for (int i = 0; i < PosList.Count; i++)
            {
                BasePoint pos = PosList[i];
                geo.GetRotePoint(ref pos, topLeft, RotateAngle);
            }
        }

        public override BaseElement CreateCopy()
        {
            BaseImage copy = (BaseImage)base.CreateCopy();
            copy.SetImageData(this);
            return copy;
        }

        public override void SetData(BaseElement srcElem, bool baseData = true)
        {
            base.SetData(srcElem, baseData);
            SetImageData((BaseImage)srcElem);
        }

        /// <summary>The copy gets its own Image with the same picture (an Image sits on one canvas only); the corner list is copied.</summary>
        private void SetImageData(BaseImage src)
        {
            BaseX = src.BaseX;
            BaseY = src.BaseY;
            Width = src.Width;
            Height = src.Height;
            Trans = src.Trans;
            img = new Image() { Source = src.img.Source };
            PosList = new List<BasePoint>();
            foreach (BasePoint pos in src.PosList)
            {
                PosList.Add(new BasePoint(pos.X, pos.Y));
            }
        }

        public override string GetAttrToString()
        {
            string str = base.GetAttrToString();
            str += "\n=====画像クラス=====";
            str += "\n頂点数 = " + PosList.Count;
            for (int i = 0; i < PosList.Count; i++)
            {
                str += "\n頂点[" + i + "].X = " + PosList[i].X;
                str += "\n頂点[" + i + "].Y = " + PosList[i].Y;
            }
            return str;
        }

        /// <summary>四隅の外接矩形（四隅がなければ BaseX,BaseY,Width,Height）</summary>
        public override BasePoints GetRectArea()
        {
            if (PosList.Count == 0)
            {
                return new BasePoints(new BasePoint(BaseX, BaseY), new BasePoint(BaseX + Width, BaseY + Height));
            }
            return Coord.GetMinMaxFromPointList(PosList);
        }

        /// <summary>
        /// 画像を左上の隅に置き、左上を中心に回して表示する
        /// </summary>
        public override void Disp()
        {
            // Drawing needs all four corners, which MakePosList creates; an image with fewer
            // corners is not drawn.
            if (LayerShow == false || PosList.Count < 4)
            {
                return;
            }
            try
            {
                BasePoints rect = GetRectArea();
                if (Coord.CheckDrawing(rect.point1, rect.point2) == false)
                {
                    return;
                }
                // PosList[1] is the top-left corner, which stays fixed during rotation, so the
                // margin places it and the rotation turns around it.
                UnitPoint topLeft = new UnitPoint(PosList[1].X, PosList[1].Y);
                img.Stretch = Stretch.Fill;
                img.Width = Coord.ConvToDisplayLength(Width);
                img.Height = Coord.ConvToDisplayLength(Height);
                // A RotateTransform with no center turns around the element's own top-left corner,
                // and a positive angle turns clockwise on screen; negating the angle makes a
                // positive RotateAngle turn the other way.
                img.RenderTransform = new RotateTransform(RotateAngle * -1.0);
                img.Margin = new Thickness(topLeft.X, topLeft.Y, 0.0, 0.0);
                img.Name = ElemName + ElemNo;
                DispName = img.Name;
                img.IsHitTestVisible = false;
                // A WPF element can have only one parent, so if img is still on a panel, Add
                // throws and the catch clears DispName. UnDisp must therefore run before the image
                // is drawn again.
                GetInkP().Children.Add(img);
            }
            catch
            {
                DispName = "";
            }
        }

        public override void DragDisp()
        {
            // The drag preview uses the same Image, so it is subject to the same one-parent rule.
            Disp();
        }

        public override void UnDisp(string unDispName)
        {
            // The image is removed from whatever panel holds it; unDispName is not used.
            Panel parent = img.Parent as Panel;
            if (parent != null)
            {
                parent.Children.Remove(img);
            }
        }

        public override bool HitTest(DispPoint pos)
        {
            int inOut = new BaseGeo().CheakAreaInOut(PosList, pos);
            // Points on the border count as hits.
            return inOut == (int)PointEntity.INSIDE || inOut == (int)PointEntity.ON_EDGE;
        }

        public override bool TrapTest(BaseArea area)
        {
            BaseGeo geo = new BaseGeo();
            // A CheakAreaInOut result above 0 means INSIDE or ON_EDGE. The Count check keeps an
            // image without corners from being trapped, since TrueForAll is true for an empty
            // list.
            return PosList.Count > 0 && PosList.TrueForAll(pos => geo.CheakAreaInOut(area.PosList, pos) > 0);
        }

        public override void Move(double vectX, double vectY)
        {
            // Display deltas become unit lengths, with Y negated.
            MoveUnit(Coord.ConvToUnitLength(vectX), -Coord.ConvToUnitLength(vectY));
        }

        public override void Move(DispPoint from, SnapPoint to)
        {
            MoveUnit(to.X - Coord.ConvSnap(from.X), to.Y - Coord.ConvSnap(from.Y));
        }

        /// <summary>
        /// 四隅だけを動かす。BaseX,BaseY は呼び出し側が動かすか、使うところで四隅から求め直す
        /// </summary>
        private void MoveUnit(double dx, double dy)
        {
            // Assigning pos.X inside foreach compiles only for a reference type, so the list's own
            // points are changed in place.
            foreach (BasePoint pos in PosList)
            {
                pos.X += dx;
                pos.Y += dy;
            }
        }

        /// <summary>
        /// 四隅を pt を中心に回し、回した左上から BaseX,BaseY を求め直す
        /// </summary>
        public override void Rotate(DispPoint pt, double ang)
        {
            // The corners may have moved since BaseX and BaseY were set, so those values are
            // recovered first; otherwise the rotation would start from the old position.
            SetBaseFromPosList();
            BaseGeo geo = new BaseGeo();
            // Example: with BaseX 0, BaseY 0 and Height 10, the top-left corner is (0,10). After
            // it rotates about pt, BaseY is set Height below it, so MakePosList puts the pivot
            // exactly there again.
            BasePoint topLeft = new BasePoint(BaseX, BaseY + Height);
            geo.GetRotePoint(ref topLeft, pt, ang);
            BaseX = topLeft.X;
            BaseY = topLeft.Y - Height;
            // The angle accumulates, and MakePosList rotates the unrotated rectangle by the total
            // angle around the new top-left corner.
            RotateAngle += ang;
            MakePosList();
        }

        /// <summary>BaseX,BaseY を四隅の左上（PosList[1]）から求める</summary>
        private void SetBaseFromPosList()
        {
            if (PosList.Count == 4)
            {
                BaseX = PosList[1].X;
                // Example: a top-left corner at (5, 30) with Height 20 gives BaseX 5 and BaseY 10.
                // A list without exactly four corners leaves the stored values as they are.
                BaseY = PosList[1].Y - Height;
            }
        }

        /// <summary>
        /// 位置・大きさ・角度・透明度の行と、画像（PNG の Base64）の行を書く
        /// </summary>
        public override bool SaveDetail(StreamWriter writer)
        {
            // The saved position must include any moves, and moves changed only the corners.
            SetBaseFromPosList();
            if (new FileSave().IsCommentWrite())
            {
                writer.WriteLine("#   画像:左下X,左下Y,幅,高さ,角度,透明度  次の行に画像(PNG の Base64)");
            }
            writer.WriteLine("{0},{1},{2},{3},{4},{5}", BaseX, BaseY, Width, Height, RotateAngle, Trans);
            string data = "";
            // When the source is not a BitmapSource, for example when there is no picture, an
            // empty line is written so that Load still finds its picture line.
            BitmapSource source = img.Source as BitmapSource;
            if (source != null)
            {
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(source));
                using (MemoryStream stream = new MemoryStream())
                {
                    encoder.Save(stream);
                    data = Convert.ToBase64String(stream.ToArray());
                }
            }
            writer.WriteLine(data);
            return true;
        }

        /// <summary>
        /// SaveDetail の2行と属性行を読み、四隅と画像を作り直す
        /// </summary>
        public override bool Load(ref StreamReader reader)
        {
            try
            {
                // Six comma-separated numbers, in the order SaveDetail writes them; a short or
                // malformed line throws into the catch.
                string[] buf = new FileReadLine().GetReadLine(reader, ',');
                BaseX = double.Parse(buf[0]);
                BaseY = double.Parse(buf[1]);
                Width = double.Parse(buf[2]);
                Height = double.Parse(buf[3]);
                RotateAngle = double.Parse(buf[4]);
                Trans = double.Parse(buf[5]);
                // The corners are rebuilt from the loaded values, because they are not stored in
                // the file.
                MakePosList();
                // The picture line is read directly, and an empty one leaves img.Source as it was.
                string data = reader.ReadLine();
                if (string.IsNullOrEmpty(data) == false)
                {
                    // OnLoad decodes the whole stream when the frame is created, so the
                    // MemoryStream is not needed afterward; invalid Base64 throws FormatException
                    // into the catch.
                    img.Source = BitmapFrame.Create(new MemoryStream(Convert.FromBase64String(data)), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                }
                // The base attribute line follows the picture line.
                return base.Load(ref reader);
            }
            catch (Exception ex)
            {
                Log4net.ErrorFormat("{0}:データ異常 {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
            }
            return false;
        }
    }
}
