/*
 * Parses the ENTITIES section of an ASCII DXF text stream into a flat list of line, arc and circle
 * records. DxfConv.ReadDxfFile reads the input two lines at a time, as a group code and its value.
 * It tracks which section it is in and collects the current entity's coordinates in local
 * accumulators. Each time a later group code 0 starts a new record, it turns those accumulators
 * into a DxfData. DxfData is a plain holder whose kind string says which of its fields mean
 * anything.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Briveto.Lib.DxfConverter
{
    /// <summary>
    /// Fields not set by the chosen constructor stay 0.0; for example, a LINE has cX, cY, R, sAng
    /// and eAng all zero. The kind is "LINE", "ARC", "CIRCLE" or, by default, "NON".
    /// </summary>
    public class DxfData
    {
        /// <summary>
        /// Values are stored exactly as parsed from the file, with no unit or angle conversion.
        /// </summary>
        public double sX, sY, eX, eY, cX, cY, R, sAng, eAng;
        public string kind = "NON";

        /// <summary>
        /// Copies every value and the given kind string without checking that they fit each other.
        /// </summary>
        public DxfData(string kind,
            double sX, double sY,
            double eX, double eY,
            double cX, double cY, double R,
            double sAng, double eAng)
        {
            this.kind = kind;

            this.sX = sX;
            this.sY = sY;
            this.eX = eX;
            this.eY = eY;
            this.cX = cX;
            this.cY = cY;
            this.R = R;
            this.sAng = sAng;
            this.eAng = eAng;
        }

        /// <summary>
        /// Sets only the start and end points and marks the record as a line.
        /// </summary>
        public DxfData(double sX, double sY, double eX, double eY)
        {
            kind = "LINE";

            this.sX = sX;
            this.sY = sY;
            this.eX = eX;
            this.eY = eY;
        }

        /// <summary>
        /// Sets the centre, radius and the start and end angles from DXF groups 50 and 51, and
        /// marks the record as an arc.
        /// </summary>
        public DxfData(double cX, double cY, double R, double sAng, double eAng)
        {
            kind = "ARC";

            this.cX = cX;
            this.cY = cY;
            this.R = R;
            this.sAng = sAng;
            this.eAng = eAng;
        }

        /// <summary>
        /// Sets only the centre and radius and marks the record as a circle.
        /// </summary>
        public DxfData(double cX, double cY, double R)
        {
            kind = "CIRCLE";

            this.cX = cX;
            this.cY = cY;
            this.R = R;
        }
    }

    /// <summary>
    /// 参考
    /// https://www.autodesk.com/jp/support/technical/article/caas/sfdcarticles/sfdcarticles/kor/LTQTransDXF_R2013-tsh.html
    /// </summary>
    public class DxfConv
    {
        public DxfConv()
        {
        }

        /// <summary>
        /// Returns entities in file order; an empty stream, or one with no ENTITIES section, gives
        /// an empty list. Numbers are parsed with the invariant culture, so "." is the decimal
        /// mark, and a value that does not parse throws FormatException.
        /// </summary>
        public List<DxfData> ReadDxfFile(StreamReader cReader)
        {
            // These accumulators are never reset between entities, so a code missing from one
            // entity keeps the previous entity's value.
            double d_LINE_sX = 0.0,
                d_LINE_sY = 0.0,
                d_LINE_eX = 0.0,
                d_LINE_eY = 0.0;
            // ARC and CIRCLE share this one set, so a circle following an arc inherits the arc's
            // angles here, though the circle constructor ignores them.
            double d_ARC_cX = 0.0,
                d_ARC_cY = 0.0,
                d_ARC_R = 0.0,
                d_ARC_sAng = 0.0,
                d_ARC_eAng = 0.0;

            // 現在のEntityコード
            string s_Entity_kind = "NON";

            // buf1 holds the normalised group code and buf2 the raw value line that follows it.
            string buf1, buf2;

            // セクションが「ENTITIES」のとき「true」
            bool b_TargetSec_Flag = false;

            List<DxfData> cList = new List<DxfData>();

            // Peek returns -1 at end of stream, which ends the loop.
            while (cReader.Peek() >= 0)
            {
                // Trimming and then padding to width three gives every code one form, so "0" and "
                // 0" both become "  0" and "10" becomes " 10", matching the literals compared
                // below.
                buf1 = cReader.ReadLine().Trim().PadLeft(3);  // グループコード
                buf2 = cReader.ReadLine();  // データ

                // グループコードが「0」は、これまでのデータの切り替え
                if (buf1.CompareTo("  0") == 0)
                {
                    // 線とみなした場合の処理
                    if (s_Entity_kind.CompareTo("LINE") == 0)
                    {
                        // Code 0 closes the previous record, so the entity gathered since its own
                        // code 0 is emitted here, before the new type is read. An entity with no
                        // later code 0 is never emitted.
                        cList.Add(new DxfData(
                            d_LINE_sX, d_LINE_sY,
                            d_LINE_eX, d_LINE_eY));

                    }
                    // 円弧とみなした場合の処理
                    else if (s_Entity_kind.CompareTo("ARC") == 0)
                    {
                        cList.Add(new DxfData(
                            d_ARC_cX, d_ARC_cY, d_ARC_R, d_ARC_sAng, d_ARC_eAng));
                    }
                    // 円とみなした場合の処理
                    else if (s_Entity_kind.CompareTo("CIRCLE") == 0)
                    {
                        cList.Add(new DxfData(
                            d_ARC_cX, d_ARC_cY, d_ARC_R));
                    }

                    // 新しいエンティティ情報の開始
                    s_Entity_kind = "NON";
                }

                //++++++++++++++++++++++++++++++++++++++++++++++++++++
                //  DXFファイル構成時のセクション取得のフラグ処理
                //++++++++++++++++++++++++++++++++++++++++++++++++++++
                // ここは対象セクション「ENTITIES」のとき、
                // 「true」となり、それ以降繰り返し判定するようになる
                if (buf2.CompareTo("HEADER") == 0) { b_TargetSec_Flag = false; }
                else if (buf2.CompareTo("CLASS") == 0) { b_TargetSec_Flag = false; }
                else if (buf2.CompareTo("TABLES") == 0) { b_TargetSec_Flag = false; }
                else if (buf2.CompareTo("BLOCKS") == 0) { b_TargetSec_Flag = false; }
                else if (buf2.CompareTo("ENTITIES") == 0) { b_TargetSec_Flag = true; }
                else if (buf2.CompareTo("THUMBNAILIMAGE") == 0) { b_TargetSec_Flag = false; }

                // ターゲットセクションのみ
                if (b_TargetSec_Flag)
                {
                    // ここからエンティティ情報取得処理
                    // 線の情報
                    if (buf1.CompareTo("  0") == 0 && buf2.CompareTo("LINE") == 0)
                    {
                        // Only the type is recorded here; its data comes from the pairs that
                        // follow. For example, 0/LINE, 10/1.5, 20/2, 11/4, 21/2 yields a line from
                        // (1.5,2) to (4,2) once the next code 0 arrives.
                        s_Entity_kind = buf2;
                    }
                    // 円弧の情報
                    else if (buf1.CompareTo("  0") == 0 && buf2.CompareTo("ARC") == 0)
                    {
                        s_Entity_kind = buf2;
                    }
                    // 円の情報
                    else if (buf1.CompareTo("  0") == 0 && buf2.CompareTo("CIRCLE") == 0)
                    {
                        s_Entity_kind = buf2;
                    }

                    ///////////////////////////////////////////////////////////////
                    // ここから為のエンティティ情報処理
                    ///////////////////////////////////////////////////////////////
                    // 線の情報、ここから
                    if (s_Entity_kind.CompareTo("LINE") == 0)
                    {
                        // 始点ｘ
                        if (buf1.CompareTo(" 10") == 0) { d_LINE_sX = Double.Parse(buf2, CultureInfo.InvariantCulture); }
                        // 始点ｙ
                        else if (buf1.CompareTo(" 20") == 0) { d_LINE_sY = Double.Parse(buf2, CultureInfo.InvariantCulture); }
                        // 終点ｘ
                        else if (buf1.CompareTo(" 11") == 0) { d_LINE_eX = Double.Parse(buf2, CultureInfo.InvariantCulture); }
                        // 終点ｙ
                        else if (buf1.CompareTo(" 21") == 0) { d_LINE_eY = Double.Parse(buf2, CultureInfo.InvariantCulture); }

                    }
                    // 円弧の情報、ここから
                    else if (s_Entity_kind.CompareTo("ARC") == 0)
                    {
                        // 中心位置ｘ
                        if (buf1.CompareTo(" 10") == 0) { d_ARC_cX = Double.Parse(buf2, CultureInfo.InvariantCulture); }
                        // 中心位置ｙ
                        else if (buf1.CompareTo(" 20") == 0) { d_ARC_cY = Double.Parse(buf2, CultureInfo.InvariantCulture); }
                        // 半径
                        else if (buf1.CompareTo(" 40") == 0) { d_ARC_R = Double.Parse(buf2, CultureInfo.InvariantCulture); }
                        // 開始角度
                        else if (buf1.CompareTo(" 50") == 0) { d_ARC_sAng = Double.Parse(buf2, CultureInfo.InvariantCulture); }
                        // 終了角度
                        else if (buf1.CompareTo(" 51") == 0) { d_ARC_eAng = Double.Parse(buf2, CultureInfo.InvariantCulture); }
                    }
                    else if (s_Entity_kind.CompareTo("CIRCLE") == 0)
                    {
                        // 中心位置ｘ
                        if (buf1.CompareTo(" 10") == 0) { d_ARC_cX = Double.Parse(buf2, CultureInfo.InvariantCulture); }
                        // 中心位置ｙ
                        else if (buf1.CompareTo(" 20") == 0) { d_ARC_cY = Double.Parse(buf2, CultureInfo.InvariantCulture); }
                        // 半径
                        else if (buf1.CompareTo(" 40") == 0) { d_ARC_R = Double.Parse(buf2, CultureInfo.InvariantCulture); }
                    }
                    ///////////////////////////////////////////////////////////////
                    // ここまで為のエンティティ情報処理
                    ///////////////////////////////////////////////////////////////
                }
            }
            // The method closes the caller's reader, so the stream cannot be read again
            // afterwards.
            if (cReader != null) { cReader.Close(); }

            // Holds only records flushed by a code 0 while the kind was LINE, ARC or CIRCLE.
            return cList;
        }
    }
}
