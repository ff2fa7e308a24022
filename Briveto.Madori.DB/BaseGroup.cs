/*
 * A group element that holds a list of member elements and handles drawing, hit testing, moving
 * and transform calls by passing them to its members in list order, so a nested group forwards
 * again to its own members. Copying and SetData carry the group name, the wall-hiding flag and the
 * members. The bounding rectangle combines the members' rectangles. Hit tests succeed when any
 * member hits, while the trap test needs all members inside.
 */
using System.Collections.Generic;

namespace Briveto.Madori.DB
{
    /// <summary>
    /// グループ要素（#101）。構成要素への操作はそのまま各要素に渡す
    /// </summary>
    public class BaseGroup : BaseElement
    {
        /// <summary>構成要素</summary>
        public List<BaseElement> primList = new List<BaseElement>();
        /// <summary>グループ名（シンボル名）</summary>
        public string GroupName = "";
        /// <summary>ドラッグ表示で壁要素を表示しない</summary>
        public bool DispNoWallMode;

        public BaseGroup()
        {
            ElemID = BaseDef.FIG_GROUP;
            DataKind = BaseDef.FIG_GROUP;
            ElemName = ElementName.NAME_GROUP;
            DispName = "";
            DisplayName = "グループ";
        }

        /// <summary>
        /// 構成要素（multiGroup=true なら入れ子のグループを展開した末端要素）
        /// </summary>
        public List<BaseElement> GetPrimList(bool multiGroup)
        {
            // Builds a new list, so callers can add or remove entries without changing primList.
            // Example: members [line L, group B{C, D}] give [L, C, D] with multiGroup true and [L,
            // B] with false; the recursive call flattens nesting of any depth.
            List<BaseElement> list = new List<BaseElement>();
            foreach (BaseElement elem in primList)
            {
                BaseGroup group = elem as BaseGroup;
                if (multiGroup && group != null)
                {
                    list.AddRange(group.GetPrimList(true));
                }
                else
                {
                    list.Add(elem);
                }
            }
            return list;
        }

        public override BaseElement CreateCopy()
        {
            // The base copy is cast back to BaseGroup, so base.CreateCopy must return an object of
            // this runtime type or the cast throws.
            BaseGroup copy = (BaseGroup)base.CreateCopy();
            copy.GroupName = GroupName;
            copy.DispNoWallMode = DispNoWallMode;
            foreach (BaseElement elem in primList)
            {
                // Members are added through their own CreateCopy rather than as the same
                // references, so nested groups are copied recursively in the same way.
                copy.primList.Add(elem.CreateCopy());
            }
            return copy;
        }

        public override void SetData(BaseElement srcElem, bool baseData = true)
        {
            base.SetData(srcElem, baseData);
            // srcElem must be a BaseGroup; any other type makes this cast throw
            // InvalidCastException.
            BaseGroup src = (BaseGroup)srcElem;
            GroupName = src.GroupName;
            DispNoWallMode = src.DispNoWallMode;
            // Members are matched by index, and only up to the shorter list. With 3 members here
            // and 5 in src, src members 3 and 4 are ignored; no member is added or removed.
            for (int i = 0; i < primList.Count && i < src.primList.Count; i++)
            {
                primList[i].SetData(src.primList[i], baseData);
            }
        }

        public override string GetAttrToString()
        {
            string str = base.GetAttrToString();
            str += "\n=====グループクラス=====";
            str += "\nグループ名 = " + GroupName;
            str += "\n要素数 = " + primList.Count;
            return str;
        }

        public override void Disp()
        {
            // When the group's layer is hidden, no member is drawn through this group.
            if (LayerShow == false)
            {
                return;
            }
            foreach (BaseElement elem in primList)
            {
                elem.Disp();
            }
        }

        public override void DragDisp()
        {
            // Unlike Disp, drag drawing does not check LayerShow.
            foreach (BaseElement elem in primList)
            {
                // With DispNoWallMode set, members that report IsWallElement1 are left out of the
                // drag preview only; Disp still draws them.
                if (DispNoWallMode && elem.IsWallElement1())
                {
                    continue;
                }
                elem.DragDisp();
            }
        }

        public override void DispEdge(bool mode)
        {
            foreach (BaseElement elem in primList)
            {
                elem.DispEdge(mode);
            }
        }

        /// <summary>各構成要素をそれぞれの描画名で消す</summary>
        public override void UnDisp(string unDispName)
        {
            foreach (BaseElement elem in primList)
            {
                elem.UnDisp();
            }
        }

        public override void UnDispEdge(string unDispName, bool mode)
        {
            foreach (BaseElement elem in primList)
            {
                elem.UnDispEdge(mode);
            }
        }

        /// <summary>構成要素の外接矩形を合わせた矩形</summary>
        public override BasePoints GetRectArea()
        {
            // An empty group returns a default BasePoints; without this check the
            // MaxValue/MinValue sentinels would come back unchanged.
            if (primList.Count == 0)
            {
                return new BasePoints();
            }
            double x1 = double.MaxValue, y1 = double.MaxValue;
            double x2 = double.MinValue, y2 = double.MinValue;
            // Each member's point1 is taken as its low corner and point2 as its high corner.
            // Example: member rectangles (0,0)-(10,5) and (3,-2)-(8,12) give (0,-2)-(10,12).
            foreach (BaseElement elem in primList)
            {
                BasePoints rect = elem.GetRectArea();
                if (rect.point1.X < x1) x1 = rect.point1.X;
                if (rect.point1.Y < y1) y1 = rect.point1.Y;
                if (rect.point2.X > x2) x2 = rect.point2.X;
                if (rect.point2.Y > y2) y2 = rect.point2.Y;
            }
            return new BasePoints(new BasePoint(x1, y1), new BasePoint(x2, y2));
        }

        public override bool HitTest(DispPoint pos)
        {
            // Exists stops at the first member that hits, and an empty group never hits.
            return primList.Exists(elem => elem.HitTest(pos));
        }

        public override bool HitTest(DispPoint pos, double dist)
        {
            return primList.Exists(elem => elem.HitTest(pos, dist));
        }

        public override bool IsVertex(DispPoint pos)
        {
            return primList.Exists(elem => elem.IsVertex(pos));
        }

        public override bool IsSidePoint(DispPoint pos)
        {
            return primList.Exists(elem => elem.IsSidePoint(pos));
        }

        /// <summary>全構成要素が範囲内にあれば真</summary>
        public override bool TrapTest(BaseArea area)
        {
            // The Count check is needed because TrueForAll is true for an empty list, which would
            // let an empty group count as trapped by any area.
            return primList.Count > 0 && primList.TrueForAll(elem => elem.TrapTest(area));
        }

        public override void Move(double vectX, double vectY)
        {
            // Every member receives the same vector, so the group moves as one.
            foreach (BaseElement elem in primList)
            {
                elem.Move(vectX, vectY);
            }
        }

        public override void Move(DispPoint from, SnapPoint to)
        {
            foreach (BaseElement elem in primList)
            {
                elem.Move(from, to);
            }
        }

        public override void MoveVertexGroup(double vectX, double vectY, int posNum, double x1, double y1, double x2, double y2)
        {
            foreach (BaseElement elem in primList)
            {
                // posNum and the x1..y2 values are passed unchanged to each member.
                elem.MoveVertexGroup(vectX, vectY, posNum, x1, y1, x2, y2);
            }
        }

        public override void MoveSideGroup(double vectX, double vectY, int posNum, double x1, double y1, double x2, double y2)
        {
            foreach (BaseElement elem in primList)
            {
                elem.MoveSideGroup(vectX, vectY, posNum, x1, y1, x2, y2);
            }
        }

        public override void Mirror(int mode, double vect)
        {
            foreach (BaseElement elem in primList)
            {
                elem.Mirror(mode, vect);
            }
        }

        public override void Rotate(DispPoint pt, double ang)
        {
            foreach (BaseElement elem in primList)
            {
                // All members rotate about the same point pt with the same angle, so their
                // positions relative to each other are kept.
                elem.Rotate(pt, ang);
            }
        }

        public override void ScalingElem(double dwScale, BasePoint pBasePnt)
        {
            foreach (BaseElement elem in primList)
            {
                elem.ScalingElem(dwScale, pBasePnt);
            }
        }

        public override void DataCorrection(double angle)
        {
            foreach (BaseElement elem in primList)
            {
                elem.DataCorrection(angle);
            }
        }
    }
}
