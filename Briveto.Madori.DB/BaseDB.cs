/*
 * Keeps a drawing's elements, the current selection and a counter for element numbers. AddDB sends
 * each element through AddElement, which bumps UniqID, stamps the element with that number and a
 * back-reference to this database, and then builds its display name. CreateCopy asks DBFactory for
 * a database of the same type, fills it with copies of every element, and renumbers the whole tree
 * with RestractureUniqNo. Renumbering walks group members depth-first, so a group always gets a
 * higher number than everything inside it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Briveto.Madori.DB
{
    /// <summary>
    /// 全データ格納するDBのルートクラス
    /// </summary>
    public class BaseDB
    {
        /// <summary>
        /// 要素ID（BaseDef.FIG_*）
        /// </summary>
        public enum ElemID
        {
            ELEMENT_LINE = BaseDef.FIG_LINE,
            ELEMENT_STRING = BaseDef.FIG_STRING,
            ELEMENT_FILLAREA = BaseDef.FIG_AREA,
            ELEMENT_POLYLINE = BaseDef.FIG_LINES,
            ELEMENT_BKIMG = BaseDef.FIG_BACKIMAGE,
            ELEMENT_GROUP = BaseDef.FIG_GROUP,
        }

        /// <summary>
        /// データ種別（BaseDef.EL_*）
        /// </summary>
        public enum DataKind
        {
            DATAKIND_AREA = BaseDef.EL_AREA,
            DATAKIND_LINE_AREA = BaseDef.FIG_HATCH,
            DATAKIND_END_WALL = BaseDef.EL_KWALL,
            DATAKIND_DOOR_LINE = BaseDef.EL_SWALL,
            DATAKIND_WALL_LINE = BaseDef.EL_WALL,
            DATAKIND_MEMO_BOX = 404,    // no code in BaseDef: a value no other kind uses
            DATAKIND_PARTITION_WALL = BaseDef.EL_PARTITION_WALL,
            DATAKIND_WIN_WALL = BaseDef.EL_PARTITION_POLE,
            DATAKIND_DOOR_WALL = BaseDef.EL_PARTITION_AREA_POLE,
            DATAKIND_STRUCT_WALL = BaseDef.EL_STRUCTURAL_WALL,
            DATAKIND_HARIDASHIWALL = BaseDef.EL_WHITE_WALL,
        }

        /// <summary>
        /// 図面ID
        /// </summary>
        public int DBType { get; set; }

        /// <summary>
        /// DBの最後に設定したNoを表す
        ///  このNoを取得した直後にインクリメントする
        /// </summary>
        public int UniqID { get; set; }

        //Coordクラスで処理できないもの
        //表示領域のCanvas
        public Canvas Ink { get; set; }
        public string ThisVersion = "";

        public List<BaseElement> AllElem = new List<BaseElement>();       //現在の図面で使用している全図形のID
        public List<BaseElement> SelectElem = new List<BaseElement>();       //現在選択されている図形のID

        /// <summary>
        /// Starts empty with UniqID 0, so the first AddElement issues number 1.
        /// </summary>
        public BaseDB()
        { }

        /// <summary>
        /// The copy's elements are numbered once by AddDB while being added. They are then
        /// renumbered by RestractureUniqNo, which also reaches members nested inside groups.
        /// </summary>
        public virtual BaseDB CreateCopy()
        {
            DBFactory fact = new DBFactory();
            BaseDB dst_db = fact.CreateDB(this.DBType);

            dst_db.DBType = this.DBType;
            dst_db.ThisVersion = this.ThisVersion;
            // The copy draws on the same Canvas instance as the source; only the element list is
            // duplicated.
            dst_db.Ink = this.Ink;
            foreach (BaseElement belem in this.AllElem)
            {
                dst_db.AddDB(belem.CreateCopy());
            }
            dst_db.SelectElem.Clear();

            //IDを採番し直し
            dst_db.RestractureUniqNo();
            return dst_db;
        }

        /// <summary>
        /// Numbers group members before the group itself. Trace with startNo 0 and AllElem [A, G{x,
        /// y}, B]: A gets 1; x gets 2 and y gets 3 inside the sub-call; G gets 4; B gets 5. UniqID
        /// ends at the last number issued, so a later AddElement continues from 6.
        /// </summary>
        public void RestractureUniqNo(int startNo = 0)
        {
            UniqID = startNo;
            foreach (BaseElement be in AllElem)
            {
                if (be.ElemID == BaseDef.FIG_GROUP)
                {
                    int tmpNo = UniqID;
                    RectructureUniqNoSub(ref tmpNo, (BaseGroup)be);
                    UniqID = tmpNo;
                }
                UniqID++;
                be.ElemNo = UniqID;
                be.baseDB = this;
                be.DispName = be.ElemName + be.ElemNo;

            }
        }

        /// <summary>
        /// Recursive helper. It advances the shared counter through uniqno for each member of the
        /// group, descending into nested groups first, so every nested group is numbered after its
        /// own members.
        /// </summary>
        private void RectructureUniqNoSub(ref int uniqno, BaseGroup group)
        {
            foreach (BaseElement be in group.primList)
            {
                if (be.ElemID == BaseDef.FIG_GROUP)
                {
                    RectructureUniqNoSub(ref uniqno, (BaseGroup)be);
                }

                uniqno = uniqno + 1;
                be.ElemNo = uniqno;
                be.baseDB = this;
                be.DispName = be.ElemName + be.ElemNo;
            }
        }


        /// <summary>
        /// DBとデータを全てクリアし、関連情報も初期化する
        /// </summary>
        public virtual void AllClear()
        {
            this.SelectElem.Clear();
            AllElem.Clear();
            // Resetting to 0 makes the next AddElement issue number 1 again.
            UniqID = 0;
        }

        /// <summary>
        /// EleIDに対応する図形と属性をDBから消す
        /// </summary>
        /// <param name="elem">消したい図形</param>
        public virtual void DelElem(BaseElement elem)
        {
            // Any exception from undisplaying or deselecting is swallowed, so the element is still
            // removed from AllElem afterwards.
            try
            {
                elem.UnDisp();

                SelectElem.Remove(elem);
            }
            catch { }
            AllElem.Remove(elem);
        }

        public virtual void AllDisp()
        {
            AllDisp(true);
        }

        public virtual void AllDisp(bool selectEchoDisp)
        {
            //派生クラスで実装
        }

        /// <summary>
        /// 図形ブロックにユニークなIDを与える
        /// ID生成機も同時にインクリメントする
        /// </summary>
        public virtual void AddElement(BaseElement elem)
        {
            // Pre-increments, so UniqID always holds the last number issued rather than the next
            // free one.
            UniqID++;
            elem.ElemNo = UniqID;
            elem.baseDB = this;
        }


        /// <summary>
        /// 図形ブロックを作成し付属情報をデータベースに格納する
        /// </summary>
        /// <param name="elem">図形の制御データ</param>
        public virtual void AddDB(BaseElement elem)
        {
            AddElement(elem);
            AllElem.Add(elem);
            elem.DispName = elem.ElemName + elem.ElemNo;
        }
    }


}
