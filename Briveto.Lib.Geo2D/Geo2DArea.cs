/*
 * Keeps a closed polygon as an ordered vertex list and provides checks, transforms, offsetting,
 * triangulation, union, clipping and cutting by a line. Vertices enter through the list
 * constructor or SetVertexes. Both run FixArea to drop repeated and collinear points, then reject
 * the shape if CheckCorRange or CheckEdgeCross fails; m_bdefined records whether this succeeded,
 * and most methods stop at GetValidity first. Orientation is the sign of GetCalcArea as reported
 * by CheckArea. Most operations turn a working copy to one sign with ReverseArea, work on it, then
 * flip their results back. The set operations start from CheckRelation shortcuts and otherwise
 * walk the crossing tables built by GetCrossedPoint.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using log4net;

namespace Briveto.Lib.Geo2D {
    // エリアクラス
    public class Geo2DArea : Geo2DBase {
        /// <summary>
        /// True once vertices have been accepted by the list constructor or SetVertexes, or copied
        /// from an area that had it set. SetVertexes sets it back to false when its checks fail.
        /// The default constructor leaves it false, so an area built that way fails GetValidity,
        /// and every method that checks GetValidity, until SetVertexes succeeds.
        /// </summary>
        private bool m_bdefined; // エリア範囲設定終了フラグ
        /// <summary>
        /// The vertices in order, with the last joined back to the first, so edge i always runs
        /// from vertex i to vertex (i + 1) % Count. GetVertexes hands out this list itself, and
        /// SetVertexes stores the caller's list here without copying it.
        /// </summary>
        private List<Geo2DPoint> m_vecVertexes = new List<Geo2DPoint>();// エリア範囲頂点
        /// <summary>
        /// One log4net logger for the class, named after the declaring type found through
        /// reflection. The catch blocks write the method name and the exception text to it before
        /// they return -1 or throw.
        /// </summary>
        public static readonly ILog Log4net = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        // コンストラクタ
        public Geo2DArea(){
            // An area built here has no vertices and stays invalid until SetVertexes succeeds.
            m_bdefined = false;
        }
        /// <summary>
        /// Copies each input point into a new Geo2DPoint and marks the area defined. It then runs
        /// FixArea, the range check and the edge-cross check, in that order. Any failure throws, so
        /// a constructed area has passed all three. At least three points must be left after
        /// FixArea's cleanup. GetOffsetArea, GetDivideToTriangle and the union walk build areas
        /// this way, and their catch blocks turn such a throw into -1.
        /// </summary>
        public Geo2DArea(List<Geo2DPoint> vecPoints){
            m_vecVertexes.Clear();
            for (int i = 0; i < vecPoints.Count; i++){
                Geo2DPoint center = new Geo2DPoint(vecPoints[i].GetX(), vecPoints[i].GetY());
                m_vecVertexes.Add(center);
            }
            // The flag must be set before FixArea runs, because FixArea throws whenever
            // GetValidity is false.
            m_bdefined = true;
            try{
                FixArea();
            }
            catch (Exception e){
                // FixArea's own message goes only to the log. The caller receives a new exception
                // carrying the generic text.
                Log4net.ErrorFormat("{0}:致命的 {1}", MethodInfo.GetCurrentMethod().Name, e.ToString());
                throw new Exception("致命的");
            }
            // CheckCorRange returns -1 when any vertex fails its own range check. CheckEdgeCross
            // returns 1 for a crossing and -1 when it caught an exception, and both non-zero
            // results reject the shape.
            if (CheckCorRange() == -1){
                Log4net.ErrorFormat("{0}:範囲外", MethodInfo.GetCurrentMethod().Name);
                throw new Exception("範囲外");
            }else if (CheckEdgeCross() != 0){
                Log4net.ErrorFormat("{0}:形状不正", MethodInfo.GetCurrentMethod().Name);
                throw new Exception("形状不正");
            }
        }
        /// <summary>
        /// Copies the vertex list entry by entry, together with the defined flag. It runs neither
        /// FixArea nor any check, so an invalid source gives an invalid copy instead of an
        /// exception. The new list is a separate List object, so adding or removing vertices on one
        /// area leaves the other's count unchanged.
        /// </summary>
        public Geo2DArea(Geo2DArea area){
            m_vecVertexes.Clear();
            for (int i = 0; i < area.m_vecVertexes.Count; i++){
                m_vecVertexes.Add(area.m_vecVertexes[i]);
            }
            // The flag is copied as it stands, so a copy of an area whose SetVertexes failed is
            // invalid as well.
            m_bdefined = area.m_bdefined;
        }
        // 設定済のチェック
        public bool GetValidity(){
            // Every vertex must report itself valid and the area must be marked defined. An empty
            // vertex list with the flag set passes this loop and returns true; only FixArea
            // demands at least three vertices.
            for (int i = 0; i < m_vecVertexes.Count; i++){
                if (!m_vecVertexes[i].GetValidity()){
                    return false;
                }
            }
            if (!m_bdefined){
                return false;
            }
            return true;
        }
        // エリア範囲オフセット
        public int GetOffsetArea(double dDist, ref List<Geo2DArea> vecArea){
            // Builds the outline offset from this area by dDist and returns it in vecArea as one
            // or more areas. Each edge is passed to Move, neighbouring moved edges are extended
            // and intersected to give the new corners, and any place where the new outline crosses
            // itself is cut into separate loops. Returns 0 on success. Returns -1 when the area is
            // invalid, a corner cannot be found, a crossing test fails or any step throws; on the
            // last two, vecArea is cleared.
            try{
                if (!GetValidity()){
                    return -1;
                }

                // The list is cleared only after the validity check, so an invalid area returns -1
                // and leaves the caller's list as it was.
                vecArea.Clear();

                int reverseFlg;// 反転フラグ

                // The validating constructor runs FixArea and the shape checks on a copy; if it
                // throws, the catch below returns -1. CheckArea gives 0 for a non-positive
                // trapezoid sum, and such a copy is reversed so the sum is positive before edges
                // are built. reverseFlg records the flip so that every output can be turned back
                // at the end.
                Geo2DArea copyArea = new Geo2DArea(m_vecVertexes);
                reverseFlg = 0;
                if (copyArea.CheckArea() == 0){
                    reverseFlg = 1;
                    copyArea.ReverseArea();
                }

                // vecPnt is the copy's own vertex list; the offset loops read it but never change
                // it.
                List<Geo2DPoint> vecPnt = copyArea.GetVertexes();
                List<Geo2DLine> vecLine = new List<Geo2DLine>(); ;

                // オフセット
                int i, j;
                // Edge i joins vertex i to vertex (i + 1) % Count, so the last edge closes the
                // outline. Each edge line gets Move with -dDist for both arguments before it is
                // stored, and vecLine[i] keeps the numbering of the edges.
                for (i = 0; i < vecPnt.Count; i++){
                    Geo2DLine line = new Geo2DLine(vecPnt[i], vecPnt[(i + 1) % vecPnt.Count]);
                    line.Move(-dDist, -dDist);
                    vecLine.Add(line);
                }

                // 交点計算
                List<Geo2DPoint> vecCrossPnt = new List<Geo2DPoint>();
                List<Geo2DPoint> vecOffsetPnt = new List<Geo2DPoint>();
                // Corner i of the offset outline is the crossing of moved edge i with the edge
                // before it, j = (i + Count - 1) % Count. With four vertices, corner 0 comes from
                // edges 0 and 3. Both lines are copied and passed to ExtendToMax first, so the
                // crossing is sought beyond the ends of the moved edges. Only GetCross results 0
                // and 1 are accepted, and their first point is used; any other result abandons the
                // offset with -1.
                for (i = 0; i < vecPnt.Count; i++){
                    j = (i + vecPnt.Count - 1) % vecPnt.Count;
                    Geo2DLine l1 = new Geo2DLine(vecLine[i]);
                    l1.ExtendToMax();
                    Geo2DLine l2 = new Geo2DLine(vecLine[j]);
                    l2.ExtendToMax();
                    int iCorssRtn = l1.GetCross(l2, ref vecCrossPnt);
                    if (iCorssRtn == 0 || iCorssRtn == 1){
                        vecOffsetPnt.Add(vecCrossPnt[0]);
                    }else{
                        return -1;
                    }
                }

                Geo2DArea outputArea;
                bool bDivided = false;
                // Repeats until a full scan finds no crossing pair. Each cut shortens
                // vecOffsetPnt, so the loop ends once no pair qualifies. outputArea is rebuilt
                // from this at the start of each scan only to get a fresh instance, because
                // SetVertexes replaces its vertices before it is stored.
                while (true){
                    List<Geo2DPoint> vecTmpPnt = new List<Geo2DPoint>();
                    outputArea = new Geo2DArea(this);
                    bool bRetry = false;

                    // Compares edge i with every earlier edge j that is not its neighbour: j stops
                    // at i - 2. The pair of the last edge with edge 0 is skipped because those two
                    // share the closing corner. With 5 corners, edge 4 is tested only against
                    // edges 1 and 2.
                    for (i = 2; i < vecOffsetPnt.Count; i++){
                        for (j = 0; j < i - 1; j++){
                            if (i == vecOffsetPnt.Count - 1 && j == 0){
                                continue;
                            }
                            // An edge whose two ends compare equal has no direction to cross with
                            // and is passed over, on either side of the pair.
                            if (vecOffsetPnt[j] == vecOffsetPnt[(j + 1) % vecOffsetPnt.Count]){
                                continue;
                            }
                            if (vecOffsetPnt[i] == vecOffsetPnt[(i + 1) % vecOffsetPnt.Count]){
                                continue;
                            }
                            Geo2DLine line1 = new Geo2DLine(vecOffsetPnt[j], vecOffsetPnt[(j + 1) % vecOffsetPnt.Count]);
                            Geo2DLine line2 = new Geo2DLine(vecOffsetPnt[i], vecOffsetPnt[(i + 1) % vecOffsetPnt.Count]);
                            vecCrossPnt.Clear();
                            // A GetCross result of -1 aborts with a cleared list. Any result other
                            // than 0 means the pair is not treated as crossing. A result of 0
                            // counts as a cut only when the crossing point's CheckRelation against
                            // both edges is also 0.
                            int iCrossRtn = line1.GetCross(line2, ref vecCrossPnt);
                            if (iCrossRtn == -1){
                                vecArea.Clear();
                                return -1;
                            }
                            if (iCrossRtn != 0){
                                continue;
                            }
                            if (vecCrossPnt[0].CheckRelation(line1) != 0 || vecCrossPnt[0].CheckRelation(line2) != 0){
                                continue;
                            }

                            // Splits at the crossing X of edges j and i. vecTmpPnt gets X followed
                            // by corners j+1 through i; this is the cut-off loop. vecOffsetPnt is
                            // compacted in place to corners 0..j followed by i+1..end. With six
                            // corners, j = 1 and i = 4, the loop is X, p2, p3, p4 and the rest is
                            // p0, p1, p5.
                            vecTmpPnt.Add(vecCrossPnt[0]);
                            for (int k = j + 1; k < i + 1; k++){
                                Geo2DPoint pnt = vecOffsetPnt[k];
                                vecTmpPnt.Add(pnt);
                            }

                            int n = j + 1;
                            for (int k = i + 1; k < vecOffsetPnt.Count; k++){
                                vecOffsetPnt[n++] = vecOffsetPnt[k];
                            }
                            vecOffsetPnt.RemoveRange(n, vecOffsetPnt.Count - n);
                            // The remainder is passed as a new list, because SetVertexes keeps the
                            // list it is given and vecOffsetPnt is edited again below. Every cut
                            // appends both the remainder and the loop, so a later cut of the
                            // remainder adds its own pieces as further entries. SetVertexes has
                            // already run FixArea, and the explicit call runs it a second time on
                            // the stored list.
                            outputArea.SetVertexes(new List<Geo2DPoint>(vecOffsetPnt));
                            outputArea.FixArea();
                            vecArea.Add(outputArea);
                            outputArea = new Geo2DArea(this);
                            outputArea.SetVertexes(vecTmpPnt);
                            outputArea.FixArea();
                            vecArea.Add(outputArea);

                            // Before the next scan, each corner equal to its cyclic successor is
                            // dropped. A write index compacts the list in place and RemoveRange
                            // trims the tail.
                            int iIndex = 0;
                            int iChkIndex = 0;
                            for (int k = 0; k < vecOffsetPnt.Count; k++){
                                iChkIndex = (k + 1) % vecOffsetPnt.Count;
                                if (vecOffsetPnt[k] == vecOffsetPnt[iChkIndex]){
                                    continue;
                                }
                                if (k != iIndex){
                                    vecOffsetPnt[iIndex] = vecOffsetPnt[k];
                                }
                                iIndex++;
                            }
                            vecOffsetPnt.RemoveRange(iIndex, vecOffsetPnt.Count - iIndex);
                            // bDivided keeps the final outline from being appended once more after
                            // the loop, since each cut has already appended its remainder. bRetry
                            // leaves both for loops and starts a fresh scan.
                            bDivided = true;
                            bRetry = true;
                            break;
                        }
                        if (bRetry){
                            break;
                        }
                    }
                    if (bRetry){
                        continue;
                    }
                    break;
                }

                // With no cut, the whole offset outline is the single result, and vecOffsetPnt
                // itself becomes that area's vertex list.
                if (!bDivided){
                    outputArea.SetVertexes(vecOffsetPnt);
                    outputArea.FixArea();
                    vecArea.Add(outputArea);
                }

                // When the working copy was reversed at the start, each output is turned back so
                // it matches the orientation of the original area.
                if (reverseFlg == 1){
                    for (i = 0; i < vecArea.Count; i++){
                        vecArea[i].ReverseArea();
                    }
                }

                return 0;
            }
            catch (Exception e){
                // Any exception, including those thrown by the validating constructor and by
                // SetVertexes, ends with a cleared vecArea and -1.
                Log4net.ErrorFormat("{0}:致命的 {1}", MethodInfo.GetCurrentMethod().Name, e.ToString());
                vecArea.Clear();
                return -1;
            }
        }

        // 現在のエリアを三角形に分割
        public int GetDivideToTriangle(ref List<Geo2DArea> vecOutTriangle){
            // Splits the area into triangles by cutting off one corner at a time and returns them
            // in vecOutTriangle. Returns 0 when done, and -1 when no corner can be cut or anything
            // throws. The validity check runs before the try and before the clear, so an invalid
            // area returns -1 with the caller's list untouched.
            if (!GetValidity()){
                return -1;
            }

            bool innerFlg = false; // 頂点が入っているフラグ
            bool loopFlg = false;// ループフラグ
            try{
                vecOutTriangle.Clear();

                int iReverseFlg = 0;// 反転フラグ

                // Works on a copy turned so that CheckArea returns 0, meaning a non-positive
                // trapezoid sum. iReverseFlg remembers the flip so that the triangles can be
                // turned back at the end. The corner test below depends on this fixed orientation,
                // because it accepts only outer products above a positive threshold.
                Geo2DArea copyArea = new Geo2DArea(this);
                if (copyArea.CheckArea() == 1){
                    iReverseFlg = 1;
                    copyArea.ReverseArea();
                }

                List<Geo2DPoint> vecPnt = copyArea.GetVertexes();
                double dCalcRslt = 0;
                // 次の番号
                List<double> vecTriangleCalcRslt = new List<double>();
                // vecNext is a ring of vertex indexes: vecNext[k] is the next vertex still in the
                // polygon. A vertex is removed by pointing its predecessor past it, so vecPnt
                // itself never changes. For four vertices the ring starts as 1, 2, 3, 0.
                List<int> vecNext = new List<int>();
                List<int> vecIndex = new List<int>();
                for (int i = 0; i < vecPnt.Count - 1; i++){
                    vecNext.Add(i + 1);
                }
                vecNext.Add(0);

                int iIndex = 0;
                int iPrv, iNxt;
                iIndex = 0;
                // Each pass cuts exactly one triangle, so n vertices need n - 2 passes, and pass i
                // works on the n - i vertices still linked. For a square, two passes give two
                // triangles.
                for (int i = 0; i < vecPnt.Count - 2; i++){
                    int iCnt = 0;
                    vecTriangleCalcRslt.Clear();
                    vecIndex.Clear();
                    // Walks the remaining ring once, starting at iIndex and ending back there. For
                    // each triple iIndex, iPrv, iNxt (iPrv is the vertex after iIndex),
                    // GetOuterProduct is taken of edge iIndex→iPrv with edge iPrv→iNxt. The triple
                    // becomes a candidate only when the result exceeds the squared coordinate
                    // precision, so flat corners are never cut. Candidates are kept by their first
                    // index, together with their outer product.
                    for (int j = 0; j < vecPnt.Count - i; j++){
                        iPrv = vecNext[iIndex];
                        iNxt = vecNext[iPrv];
                        Geo2DLine line1 = new Geo2DLine(vecPnt[iIndex], vecPnt[iPrv]);
                        Geo2DLine line2 = new Geo2DLine(vecPnt[iPrv], vecPnt[iNxt]);
                        line1.GetOuterProduct(line2, ref dCalcRslt);
                        double dPrecision = Math.Pow(Geo2DBase.GetCoordinatePrecision(), 2);
                        if (dCalcRslt > dPrecision){
                            vecTriangleCalcRslt.Add(dCalcRslt);
                            vecIndex.Add(iIndex);
                            iCnt++;
                        }
                        iIndex = iPrv;
                    }

                    // With no candidate, the method returns 0 at once, keeping the triangles found
                    // so far and skipping the final reversal.
                    if (iCnt == 0){
                        return 0;
                    }
                    // Tries candidates in order of decreasing outer product: round j finds the
                    // largest value among entries j..end. If that corner is rejected, entry j is
                    // copied into the rejected slot n. The next round starts at j + 1 and so no
                    // longer sees the rejected value, while the old entry j stays reachable at n.
                    for (int j = 0; j < vecTriangleCalcRslt.Count; j++){
                        int n = j;
                        dCalcRslt = vecTriangleCalcRslt[j];
                        if (j != vecTriangleCalcRslt.Count - 1){
                            for (int k = j + 1; k < vecTriangleCalcRslt.Count; k++){
                                if (vecTriangleCalcRslt[k] > dCalcRslt){
                                    n = k;
                                    dCalcRslt = vecTriangleCalcRslt[k];
                                }
                            }
                        }
                        iIndex = vecIndex[n];
                        iPrv = vecNext[iIndex];
                        iNxt = vecNext[iPrv];

                        List<Geo2DPoint> vecTmpPnt = new List<Geo2DPoint>();
                        // When other vertices remain outside the triangle, GetEquation gives the
                        // coefficients a, b, c of the triangle's three edge lines, and each such
                        // vertex is evaluated as a·x + b·y + c against all three. A vertex whose
                        // three values all exceed minus the squared precision sets innerFlg, and
                        // the candidate is rejected. On the last pass no vertex is left over and
                        // the test is skipped.
                        if ((vecPnt.Count - 3 - i) > 0){
                            Geo2DLine l1 = new Geo2DLine(vecPnt[iPrv], vecPnt[iIndex]);
                            double[] dalEquation1 = new double[3];
                            l1.GetEquation(ref dalEquation1);

                            l1.SetLine(vecPnt[iNxt], vecPnt[iPrv]);
                            double[] dalEquation2 = new double[3];
                            l1.GetEquation(ref dalEquation2);

                            l1.SetLine(vecPnt[iIndex], vecPnt[iNxt]);
                            double[] dalEquation3 = new double[3];
                            l1.GetEquation(ref dalEquation3);

                            int chkIndex = vecNext[iNxt];
                            // Only the n - 3 - i vertices not in the triangle are visited,
                            // starting with the one after iNxt and following vecNext.
                            for (int m = 0; m < vecPnt.Count - 3 - i; m++){
                                double dRtn1 = dalEquation1[0] * vecPnt[chkIndex].GetX() + dalEquation1[1] * vecPnt[chkIndex].GetY() + dalEquation1[2];
                                double dRtn2 = dalEquation2[0] * vecPnt[chkIndex].GetX() + dalEquation2[1] * vecPnt[chkIndex].GetY() + dalEquation2[2];
                                double dRtn3 = dalEquation3[0] * vecPnt[chkIndex].GetX() + dalEquation3[1] * vecPnt[chkIndex].GetY() + dalEquation3[2];
                                double dPrecision = Geo2DBase.GetCoordinatePrecision() * Geo2DBase.GetCoordinatePrecision();
                                if (dRtn1 > -1 * dPrecision && dRtn2 > -1 * dPrecision && dRtn3 > -1 * dPrecision){
                                    innerFlg = true;
                                    break;
                                }
                                chkIndex = vecNext[chkIndex];
                            }
                        }

                        // An accepted corner becomes a triangle through the validating
                        // constructor, which throws, and so gives -1 through the catch, if FixArea
                        // leaves fewer than three points. Setting vecNext[iIndex] = iNxt unlinks
                        // iPrv, the middle vertex, so the next pass sees one vertex fewer.
                        if (!innerFlg){
                            vecTmpPnt.Clear();
                            vecTmpPnt.Add(vecPnt[iIndex]);
                            vecTmpPnt.Add(vecPnt[iPrv]);
                            vecTmpPnt.Add(vecPnt[iNxt]);
                            Geo2DArea outputArea = new Geo2DArea(vecTmpPnt);
                            vecOutTriangle.Add(outputArea);
                            vecNext[iIndex] = iNxt;
                            loopFlg = true;
                            break;
                        }else{
                            // Resets innerFlg so that the next candidate starts its containment
                            // test clean.
                            vecIndex[n] = vecIndex[j];
                            vecTriangleCalcRslt[n] = vecTriangleCalcRslt[j];
                            innerFlg = false;
                        }
                    }
                    // loopFlg is set only when a triangle was cut in this pass. If every candidate
                    // was rejected, no corner can be removed and the method fails with -1.
                    if (loopFlg){
                        loopFlg = false;
                    }else{
                        return -1;
                    }
                }

                // When the working copy was reversed, each triangle is turned back to the original
                // area's orientation.
                if (iReverseFlg == 1){
                    for (int i = 0; i < vecOutTriangle.Count; i++){
                        vecOutTriangle[i].ReverseArea();
                    }
                }
                return 0;
            }
            catch (Exception e){
                // An exception is logged and falls through to -1, leaving any triangles already
                // added in vecOutTriangle.
                Log4net.ErrorFormat("{0}:致命的 {1}", MethodInfo.GetCurrentMethod().Name, e.ToString());
            }

            return -1;
        }
        // エリアの補正
        public void FixArea(){
            // Cleans the vertex list in place. Throws when the area is invalid or when fewer than
            // three vertices remain. Rounds of two passes repeat until a round leaves the count
            // unchanged. The first pass drops each vertex equal to its successor, with the last
            // compared to the first. The second drops vertices that form a straight or folded-back
            // corner. Both passes compact with a write index and trim the tail with RemoveRange.
            if (!GetValidity()){
                Log4net.ErrorFormat("{0}:未設定", MethodInfo.GetCurrentMethod().Name);
                throw new Exception("未設定");
            }
            int iPosCur = 0;
            // iPosCur holds the count at the start of a round, so the while loop stops once a
            // round removes nothing. Example: A, A, B, C loses the first A in the first pass, and
            // a second round confirms that nothing more changes.
            while (iPosCur != m_vecVertexes.Count){
                iPosCur = m_vecVertexes.Count;
                int iIndex = 0;
                int iChkIndex = 0;
                // Equality here is the Geo2DPoint == operator. Because the comparison wraps
                // around, a list whose last vertex repeats the first loses that last copy.
                for (int i = 0; i < m_vecVertexes.Count; i++){
                    iChkIndex = (i + 1) % m_vecVertexes.Count;
                    if (m_vecVertexes[i] == m_vecVertexes[iChkIndex]){
                        continue;
                    }
                    if (i != iIndex){
                        m_vecVertexes[iIndex] = m_vecVertexes[i];
                    }
                    iIndex++;
                }
                m_vecVertexes.RemoveRange(iIndex, m_vecVertexes.Count - iIndex);
                iIndex = 0;
                // For each vertex i, GetVerticalDistant is taken for the following vertex against
                // the line through the previous vertex and i. Vertex i is kept only if the
                // absolute value exceeds the coordinate precision. For (0,0), (1,0), (2,0), (2,2),
                // the vertex (1,0) is dropped because (2,0) lies on the line through (0,0) and
                // (1,0).
                for (int i = 0; i < m_vecVertexes.Count; i++){
                    iChkIndex = (i + 1) % m_vecVertexes.Count;
                    int iPrvIndex = 0;
                    if (i == 0){
                        iPrvIndex = m_vecVertexes.Count - 1;
                    }else{
                        iPrvIndex = i - 1;
                    }
                    Geo2DLine l = new Geo2DLine(m_vecVertexes[iPrvIndex], m_vecVertexes[i]);
                    double dDist = 0;
                    m_vecVertexes[iChkIndex].GetVerticalDistant(l, ref dDist);
                    if (Math.Abs(dDist) > Geo2DBase.GetCoordinatePrecision()){
                        if (i != iIndex){
                            m_vecVertexes[iIndex] = m_vecVertexes[i];
                        }
                        iIndex++;
                    }else if (m_vecVertexes[iPrvIndex] == m_vecVertexes[iChkIndex] && iIndex > 0){
                        iIndex--;
                    }
                }
                m_vecVertexes.RemoveRange(iIndex, m_vecVertexes.Count - iIndex);

            }
            // Fewer than three vertices cannot enclose an area. The constructors and SetVertexes
            // catch this exception and throw their own.
            if (m_vecVertexes.Count < 3){
                Log4net.ErrorFormat("{0}:未設定", MethodInfo.GetCurrentMethod().Name);
                throw new Exception("未設定");
            }
        }
        // 逆向き
        public int ReverseArea(){
            // Reverses the vertex order in place and returns the new orientation as CheckArea
            // reports it: 1 for a positive trapezoid sum, 0 otherwise, -1 when the area is invalid
            // or the sum cannot be computed. Every vertex index changes, so indexes a caller kept
            // from before now point to other vertices.
            try{
                if (!GetValidity()){
                    return -1;
                }

                m_vecVertexes.Reverse();
                int iAreaAns = CheckArea();
                if (iAreaAns != -1){
                    if (iAreaAns == 0){
                        return 0;
                    }else if (iAreaAns == 1){
                        return 1;
                    }else{
                        return -1;
                    }
                }
                return iAreaAns;
            }
            catch (Exception e){
                Log4net.ErrorFormat("{0}:致命的 {1}", MethodInfo.GetCurrentMethod().Name, e.ToString());
                return -1;
            }
        }

        // エリア同士の位置関係判定
        public int CheckRelation(Geo2DArea ChkArea){
            // Classifies how ChkArea lies against this area and returns a code. It returns 0 as
            // soon as an edge pair gives line code 0 or probes return point codes 0 and 7 one
            // after the other. Otherwise it returns 1, 2, 3, 4, 6, 7 or 12 from final vertex
            // checks, and -1 when either area is invalid or a sub-test fails. Each own edge is
            // tested against each partner edge. The method has no catch, so exceptions from the
            // helpers or from the validating constructor reach the caller.
            if (!GetValidity() || !ChkArea.GetValidity()){
                return -1;
            }

            // iChkVtx becomes 1 once any edge pair falls into a handled contact case. iDot holds
            // the latest probe code other than 1 and starts at 7. iDotPrv and iChkMode hold the
            // previous such code, so that a 0 after a 7, or a 7 after a 0, ends the method with 0.
            // iMode does the same for the 5 and 6 codes of the endpoint cases.
            int iMode = 0,
                iChkMode = 0,
                iChkVtx = 0,
                iDot = 7,
                iDotPre,
                iDotPrv = 0,
                iVtxNow,
                iVtxNxt,
                iVtxChkNow,
                iVtxChkNxt,
                iVtxChkStm,
                iVtxChkChk,
                iContactCnt,
                iEdgeCross,
                iPointInout,
                iPointInoutChk;
            double dInDist = 0;
            double dDist1 = 0, dDist2 = 0;
            double dDist = 0;

            if (CheckShape(ChkArea) == 0){
                return 12;
            }

            List<Geo2DPoint> vecChkPnt = ChkArea.GetVertexes();

            // A single probe point is reused; its coordinates are overwritten before each
            // CheckRelation.
            Geo2DPoint timePnt = new Geo2DPoint(0, 0);

            for (iVtxNow = 0; iVtxNow < m_vecVertexes.Count; iVtxNow++){
                iVtxNxt = (iVtxNow + 1) % m_vecVertexes.Count;

                for (iVtxChkNow = 0; iVtxChkNow < vecChkPnt.Count; iVtxChkNow++){
                    iVtxChkNxt = (iVtxChkNow + 1) % vecChkPnt.Count;
                    Geo2DLine myLine = new Geo2DLine(m_vecVertexes[iVtxNow], m_vecVertexes[iVtxNxt]);
                    Geo2DLine tarLine = new Geo2DLine(vecChkPnt[iVtxChkNow], vecChkPnt[iVtxChkNxt]);
                    Geo2DLine tmpMyLine = new Geo2DLine(myLine);
                    Geo2DLine tmpTarLine = new Geo2DLine(tarLine);
                    iEdgeCross = myLine.CheckRelation(tarLine);
                    // The switch uses the absolute edge code, but several branches compare the
                    // signed value, so a negative code can follow a different path inside its
                    // case. Codes 14 to 19, and codes with no case at all, pass on to the next
                    // partner edge. Code 0 ends the method with 0 at once.
                    switch (Math.Abs(iEdgeCross)){
                        case 14:
                        case 15:
                        case 16:
                        case 17:
                        case 18:
                        case 19:
                            continue;
                        case 0:
                            return 0;
                        case 26:
                        case 27:
                            // For code 26, the own vertex at the edge end and the one before the
                            // edge start are tested against tarLine. For code 27, the edge start
                            // and the vertex after the edge end are tested instead. A 5 from one
                            // and a 6 from the other returns 0. A code of 4 or below is passed
                            // over. A 5 or 6 is kept in iMode, and a later opposite value also
                            // returns 0.
                            if (iEdgeCross == 26){
                                iVtxChkChk = iVtxNxt;
                                iVtxChkStm = (m_vecVertexes.Count + iVtxNow - 1) % m_vecVertexes.Count;
                            }else{
                                iVtxChkChk = iVtxNow;
                                iVtxChkStm = (iVtxNxt + 1) % m_vecVertexes.Count;
                            }
                            iPointInout = m_vecVertexes[iVtxChkChk].CheckRelation(tarLine);
                            if (iPointInout == -1){
                                return -1;
                            }
                            iPointInoutChk = m_vecVertexes[iVtxChkStm].CheckRelation(tarLine);
                            if (iPointInoutChk == -1){
                                return -1;
                            }
                            if (iPointInout == 5 && iPointInoutChk == 6 || iPointInout == 6 && iPointInoutChk == 5){
                                return 0;
                            }
                            iChkVtx = 1;
                            if (iPointInout <= 4){
                                continue;
                            }
                            if (iMode > 4){
                                if (iMode == 5 && iPointInout == 6 || iMode == 6 && iPointInout == 5){
                                    return 0;
                                }
                            }else{
                                iMode = iPointInout;
                            }
                            break;
                        case 20:
                        case 21:
                        case 22:
                        case 23:
                        case 24:
                        case 25:
                            // Probes the midpoint of the partner edge against this area. If the
                            // midpoint gets code 1, NAIBUN places the probe 5 × the coordinate
                            // precision from one end of the partner edge and it is probed again:
                            // from the start for codes 20, 22 and 24, from the end for the others.
                            // Example: for an edge from (0,0) to (10,0) the first probe sits at
                            // (5,0).
                            iDotPre = iEdgeCross;
                            timePnt.SetX(0.5 * (vecChkPnt[iVtxChkNow].GetX() + vecChkPnt[iVtxChkNxt].GetX()));
                            timePnt.SetY(0.5 * (vecChkPnt[iVtxChkNow].GetY() + vecChkPnt[iVtxChkNxt].GetY()));
                            iChkVtx = 1;
                            iPointInout = timePnt.CheckRelation(this);
                            if (iPointInout == -1){
                                return -1;
                            }
                            if (iPointInout == 1){
                                vecChkPnt[iVtxChkNow].GetDistant(vecChkPnt[iVtxChkNxt], ref dDist);
                                if (iDotPre == 20 || iDotPre == 22 || iDotPre == 24){
                                    timePnt.SetX(NAIBUN(vecChkPnt[iVtxChkNow].GetX(), vecChkPnt[iVtxChkNxt].GetX(), 5 * GetCoordinatePrecision(), dDist));
                                    timePnt.SetY(NAIBUN(vecChkPnt[iVtxChkNow].GetY(), vecChkPnt[iVtxChkNxt].GetY(), 5 * GetCoordinatePrecision(), dDist));
                                }else{
                                    timePnt.SetX(NAIBUN(vecChkPnt[iVtxChkNxt].GetX(), vecChkPnt[iVtxChkNow].GetX(), 5 * GetCoordinatePrecision(), dDist));
                                    timePnt.SetY(NAIBUN(vecChkPnt[iVtxChkNxt].GetY(), vecChkPnt[iVtxChkNow].GetY(), 5 * GetCoordinatePrecision(), dDist));
                                }
                                iPointInout = timePnt.CheckRelation(this);
                                if (iPointInout == -1){
                                    return -1;
                                }
                            }
                            // If the probe still gets code 1, codes 22 and 23 look at the own edge
                            // before iVtxNow, and codes 20 and 21 at the own edge after iVtxNxt.
                            // When that neighbouring edge relates to the partner edge with code 10
                            // or 11, and its far vertex gets a code below 3 against the partner
                            // edge, a new probe is placed near that vertex toward one end of the
                            // partner edge.
                            if (iPointInout == 1){
                                switch (iDotPre){
                                    case 22:
                                    case 23:
                                        iVtxChkStm = (m_vecVertexes.Count + iVtxNow - 1) % m_vecVertexes.Count;
                                        iVtxChkChk = iVtxNow;
                                        tmpMyLine.SetLine(m_vecVertexes[iVtxChkStm], m_vecVertexes[iVtxChkChk]);
                                        tmpTarLine.SetLine(vecChkPnt[iVtxChkNow], vecChkPnt[iVtxChkNxt]);
                                        iContactCnt = tmpMyLine.CheckRelation(tmpTarLine);
                                        if (iContactCnt == -1){
                                            return -1;
                                        }
                                        if (iContactCnt == 10 || iContactCnt == 11){
                                            tmpMyLine.SetLine(vecChkPnt[iVtxChkNow], vecChkPnt[iVtxChkNxt]);
                                            Geo2DPoint timeDot = new Geo2DPoint(0, 0);
                                            int iVtxRslt = m_vecVertexes[iVtxChkStm].CheckRelation(tmpMyLine);
                                            if (iVtxRslt == -1){
                                                return -1;
                                            }
                                            if (iVtxRslt < 3){
                                                if (iDotPre == 22){
                                                    m_vecVertexes[iVtxChkStm].GetDistant(vecChkPnt[iVtxChkNxt], ref dDist);
                                                    timeDot.SetX(NAIBUN(m_vecVertexes[iVtxChkStm].GetX(), vecChkPnt[iVtxChkNxt].GetX(), 5 * GetCoordinatePrecision(), dDist));
                                                    timeDot.SetY(NAIBUN(m_vecVertexes[iVtxChkStm].GetY(), vecChkPnt[iVtxChkNxt].GetY(), 5 * GetCoordinatePrecision(), dDist));
                                                }else{
                                                    m_vecVertexes[iVtxChkStm].GetDistant(vecChkPnt[iVtxChkNow], ref dDist);
                                                    timeDot.SetX(NAIBUN(m_vecVertexes[iVtxChkStm].GetX(), vecChkPnt[iVtxChkNow].GetX(), 5 * GetCoordinatePrecision(), dDist));
                                                    timeDot.SetY(NAIBUN(m_vecVertexes[iVtxChkStm].GetY(), vecChkPnt[iVtxChkNow].GetY(), 5 * GetCoordinatePrecision(), dDist));
                                                }
                                                iPointInout = timeDot.CheckRelation(this);
                                                if (iPointInout == -1){
                                                    return -1;
                                                }
                                            }
                                        }
                                        break;
                                    case 20:
                                    case 21:
                                        iVtxChkStm = iVtxNxt;
                                        iVtxChkChk = (iVtxNxt + 1) % m_vecVertexes.Count;
                                        tmpMyLine.SetLine(m_vecVertexes[iVtxChkStm], m_vecVertexes[iVtxChkChk]);
                                        tmpTarLine.SetLine(vecChkPnt[iVtxChkNow], vecChkPnt[iVtxChkNxt]);

                                        iContactCnt = tmpMyLine.CheckRelation(tmpTarLine);
                                        if (iContactCnt == -1){
                                            return -1;
                                        }
                                        if (iContactCnt == 10 || iContactCnt == 11){
                                            tmpMyLine.SetLine(vecChkPnt[iVtxChkNow], vecChkPnt[iVtxChkNxt]);
                                            Geo2DPoint timeDot = new Geo2DPoint(0, 0);
                                            int iVtxRslt = m_vecVertexes[iVtxChkChk].CheckRelation(tmpMyLine);
                                            if (iVtxRslt == -1){
                                                return -1;
                                            }
                                            if (iVtxRslt < 3){
                                                if (iDotPre == 21){
                                                    m_vecVertexes[iVtxChkChk].GetDistant(vecChkPnt[iVtxChkNow], ref dDist);
                                                    timeDot.SetX(NAIBUN(m_vecVertexes[iVtxChkChk].GetX(), vecChkPnt[iVtxChkNow].GetX(), 5 * GetCoordinatePrecision(), dDist));
                                                    timeDot.SetY(NAIBUN(m_vecVertexes[iVtxChkChk].GetY(), vecChkPnt[iVtxChkNow].GetY(), 5 * GetCoordinatePrecision(), dDist));
                                                }else{
                                                    m_vecVertexes[iVtxChkChk].GetDistant(vecChkPnt[iVtxChkNxt], ref dDist);
                                                    timeDot.SetX(NAIBUN(m_vecVertexes[iVtxChkChk].GetX(), vecChkPnt[iVtxChkNxt].GetX(), 5 * GetCoordinatePrecision(), dDist));
                                                    timeDot.SetY(NAIBUN(m_vecVertexes[iVtxChkChk].GetY(), vecChkPnt[iVtxChkNxt].GetY(), 5 * GetCoordinatePrecision(), dDist));
                                                }
                                                iPointInout = timeDot.CheckRelation(this);
                                                if (iPointInout == -1){
                                                    return -1;
                                                }
                                            }
                                        }
                                        break;
                                }
                            }

                            // Only probe codes other than 1 count. The first is stored in iDotPrv.
                            // After that, a 0 following a 7, or a 7 following a 0, ends the method
                            // with 0; any other code replaces iDotPrv. A code of 1 moves on to the
                            // next partner edge without being recorded.
                            if (iPointInout != 1){
                                iDot = iPointInout;
                            }

                            if (iChkMode == 0){
                                if (iPointInout == 1){
                                    continue;
                                }
                                iDotPrv = iPointInout;
                                iChkMode = 1;
                            }else{
                                if ((iDotPrv == 0 && iPointInout == 7) || (iDotPrv == 7 && iPointInout == 0)){
                                    return 0;
                                }else if (iPointInout == 1){
                                    continue;
                                }else{
                                    iDotPrv = iPointInout;
                                }
                            }
                            break;

                        case 10:
                        case 11:
                        case 12:
                        case 13:
                            // Codes 10, 11 and 13 test each end of the partner edge against the
                            // own edge. An end whose code is 3 or more gets a probe placed 5 × the
                            // coordinate precision from the nearer own vertex toward that end.
                            // When both ends qualify, only the second probe's code is kept. It
                            // feeds the same 0/7 bookkeeping as the midpoint probes. Code 12 only
                            // marks that a contact occurred.
                            iChkVtx = 1;

                            if (iEdgeCross == 10 || iEdgeCross == 11 || iEdgeCross == 13){
                                iPointInout = 1;
                                tmpMyLine.SetLine(m_vecVertexes[iVtxNow], m_vecVertexes[iVtxNxt]);
                                int myTarRslt1 = vecChkPnt[iVtxChkNow].CheckRelation(tmpMyLine);
                                if (myTarRslt1 == -1){
                                    return -1;
                                }
                                if (myTarRslt1 >= 3){
                                    m_vecVertexes[iVtxNow].GetDistant(vecChkPnt[iVtxChkNow], ref dDist1);
                                    m_vecVertexes[iVtxNxt].GetDistant(vecChkPnt[iVtxChkNow], ref dDist2);

                                    if (dDist1 > dDist2){
                                        m_vecVertexes[iVtxNxt].GetDistant(vecChkPnt[iVtxChkNow], ref dInDist);

                                        timePnt.SetX(NAIBUN(m_vecVertexes[iVtxNxt].GetX(), vecChkPnt[iVtxChkNow].GetX(), 5 * GetCoordinatePrecision(), dInDist));
                                        timePnt.SetY(NAIBUN(m_vecVertexes[iVtxNxt].GetY(), vecChkPnt[iVtxChkNow].GetY(), 5 * GetCoordinatePrecision(), dInDist));
                                    }else{
                                        m_vecVertexes[iVtxNow].GetDistant(vecChkPnt[iVtxChkNow], ref dInDist);

                                        timePnt.SetX(NAIBUN(m_vecVertexes[iVtxNow].GetX(), vecChkPnt[iVtxChkNow].GetX(), 5 * GetCoordinatePrecision(), dInDist));
                                        timePnt.SetY(NAIBUN(m_vecVertexes[iVtxNow].GetY(), vecChkPnt[iVtxChkNow].GetY(), 5 * GetCoordinatePrecision(), dInDist));
                                    }
                                    iPointInout = timePnt.CheckRelation(this);
                                    if (iPointInout == -1){
                                        return -1;
                                    }

                                }

                                int myTarRslt2 = vecChkPnt[iVtxChkNxt].CheckRelation(tmpMyLine);
                                if (myTarRslt2 == -1){
                                    return -1;
                                }
                                if (myTarRslt2 >= 3){
                                    m_vecVertexes[iVtxNow].GetDistant(vecChkPnt[iVtxChkNxt], ref dDist1);
                                    m_vecVertexes[iVtxNxt].GetDistant(vecChkPnt[iVtxChkNxt], ref dDist2);

                                    if (dDist1 > dDist2){
                                        m_vecVertexes[iVtxNxt].GetDistant(vecChkPnt[iVtxChkNxt], ref dInDist);

                                        timePnt.SetX(NAIBUN(m_vecVertexes[iVtxNxt].GetX(), vecChkPnt[iVtxChkNxt].GetX(), 5 * GetCoordinatePrecision(), dInDist));
                                        timePnt.SetY(NAIBUN(m_vecVertexes[iVtxNxt].GetY(), vecChkPnt[iVtxChkNxt].GetY(), 5 * GetCoordinatePrecision(), dInDist));

                                    }else{
                                        m_vecVertexes[iVtxNow].GetDistant(vecChkPnt[iVtxChkNxt], ref dInDist);

                                        timePnt.SetX(NAIBUN(m_vecVertexes[iVtxNow].GetX(), vecChkPnt[iVtxChkNxt].GetX(), 5 * GetCoordinatePrecision(), dInDist));
                                        timePnt.SetY(NAIBUN(m_vecVertexes[iVtxNow].GetY(), vecChkPnt[iVtxChkNxt].GetY(), 5 * GetCoordinatePrecision(), dInDist));
                                    }
                                    iPointInout = timePnt.CheckRelation(this);
                                    if (iPointInout == -1){
                                        return -1;
                                    }
                                }

                                if (iPointInout != 1){
                                    iDot = iPointInout;
                                    if (iChkMode == 0){
                                        iDotPrv = iPointInout;
                                        iChkMode = 1;
                                    }else{
                                        if ((iDotPrv == 0 && iPointInout == 7) || (iDotPrv == 7 && iPointInout == 0)){
                                            return 0;
                                        }else{
                                            iDotPrv = iPointInout;
                                        }
                                    }
                                }
                            }

                            break;
                    }
                }
            }

            // The partner's vertices go through the validating constructor again, so they must
            // still pass FixArea and the shape checks here.
            Geo2DArea myCopyArea = new Geo2DArea(vecChkPnt);

            // When no handled contact occurred, one vertex of each area decides. Partner vertex 0
            // with code 0 gives 2. With code 7, own vertex 0 is tested against the partner: 0
            // gives 1, 7 gives 7, anything else -1. Any other code for the partner vertex gives
            // 12.
            if (iChkVtx == 0){
                iPointInout = vecChkPnt[0].CheckRelation(this);
                if (iPointInout == -1){
                    return -1;
                }
                switch (iPointInout){
                    case 0:
                        return 2;
                    case 7:
                        iPointInout = m_vecVertexes[0].CheckRelation(myCopyArea);
                        if (iPointInout == -1){
                            return -1;
                        }
                        switch (iPointInout){
                            case 0:
                                return 1;
                            case 7:
                                return 7;
                            default:
                                return -1;
                        }
                }
                return 12;
            }

            // After a contact, iDot decides. A 0 gives 4. A 7 scans the own vertices against the
            // partner: the first 0 returns 3, the first 7 returns 6, and neither returns 3. Other
            // values scan the partner vertices against this area: the first 0 returns 4, the first
            // 7 runs the same own-vertex scan, and neither returns 12.
            if (iDot == 0){
                return 4;
            }else{
                if (iDot == 7){
                    for (iVtxNow = 0; iVtxNow < m_vecVertexes.Count; iVtxNow++){
                        iPointInout = m_vecVertexes[iVtxNow].CheckRelation(myCopyArea);
                        if (iPointInout == -1){
                            return -1;
                        }
                        switch (iPointInout){
                            case 0:
                                return 3;
                            case 7:
                                return 6;
                        }
                    }
                    return 3;
                }

                for (iVtxChkNow = 0; iVtxChkNow < vecChkPnt.Count; iVtxChkNow++){
                    iPointInout = vecChkPnt[iVtxChkNow].CheckRelation(this);
                    if (iPointInout == -1){
                        return -1;
                    }
                    switch (iPointInout){
                        case 0:
                            return 4;
                        case 7:
                            for (iVtxNow = 0; iVtxNow < m_vecVertexes.Count; iVtxNow++){
                                iPointInout = m_vecVertexes[iVtxNow].CheckRelation(myCopyArea);
                                if (iPointInout == -1){
                                    return -1;
                                }
                                switch (iPointInout){
                                    case 0:
                                        return 3;
                                    case 7:
                                        return 6;
                                }
                            }
                            return 3;
                    }
                }
                return 12;
            }
        }
        // エッジの交差判定
        public int CheckEdgeCross(){
            // Returns 1 when a pair of the outline's own edges is judged to cross, 0 when none is,
            // and -1 if anything throws. Edge i is paired with each edge at least two positions
            // later. The pair of edge 0 with the last edge is skipped, because those two share
            // vertex 0. With 5 vertices the pairs are (0,2), (0,3), (1,3), (1,4) and (2,4). For
            // touching pairs, the edges next to the contact are compared by angle.
            try{
                bool reverseFlg = false;
                for (int i = 0; i < m_vecVertexes.Count - 2; i++){
                    int k1, k2;
                    k1 = i;
                    k2 = i + 1;
                    for (int j = i + 2; j < m_vecVertexes.Count; j++){
                        int l1, l2;
                        if (j == m_vecVertexes.Count - 1){
                            if (i == 0){
                                continue;
                            }
                            l1 = j;
                            l2 = 0;
                        }else{
                            l1 = j;
                            l2 = j + 1;
                        }

                        Geo2DLine l = new Geo2DLine(m_vecVertexes[k1], m_vecVertexes[k2]);
                        Geo2DLine m = new Geo2DLine(m_vecVertexes[l1], m_vecVertexes[l2]);
                        int iRslt = l.CheckRelation(m);

                        // tmpN is the edge after l and tmpO the edge after m, while tmpL and tmpM
                        // start as copies of l and m. Each touching case below rewrites some of
                        // them from the contact point, so that the final test can measure tmpN,
                        // tmpM and tmpO from tmpL.
                        Geo2DLine tmpL = new Geo2DLine(l);
                        Geo2DLine tmpN = new Geo2DLine(m_vecVertexes[k2], m_vecVertexes[(k2 + 1) % m_vecVertexes.Count]);
                        Geo2DLine tmpM = new Geo2DLine(m);
                        Geo2DLine tmpO = new Geo2DLine(m_vecVertexes[l2], m_vecVertexes[(l2 + 1) % m_vecVertexes.Count]);
                        double dRlst = 0, dRlst1 = 0, dRlst2 = 0;
                        // Code 0 counts as a crossing and ends the check with 1. Codes without a
                        // case are passed over without the angle test.
                        switch (iRslt){
                            case 0:
                                return 1;
                            case 21:
                                tmpL.SetLine(l.GetEndPoint(), l.GetStartPoint());
                                tmpM.SetLine(m.GetEndPoint(), m.GetStartPoint());
                                break;
                            case 27:
                                tmpL.SetLine(l.GetEndPoint(), l.GetStartPoint());
                                tmpM.SetLine(tmpL.GetStartPoint(), m.GetStartPoint());
                                tmpO.SetLine(tmpL.GetStartPoint(), m.GetEndPoint());
                                break;
                            case 25:
                                tmpN.SetLine(tmpM.GetEndPoint(), tmpL.GetEndPoint());
                                tmpL.SetLine(tmpM.GetEndPoint(), tmpL.GetStartPoint());
                                tmpM.SetLine(tmpL.GetStartPoint(), tmpM.GetStartPoint());
                                break;
                            case 10:
                                tmpL.SetLine(l.GetEndPoint(), m_vecVertexes[(k1 - 1) % m_vecVertexes.Count]);
                                tmpN.SetStartPoint(l.GetEndPoint());
                                if (tmpM.GetStartPoint() == l.GetStartPoint() || tmpM.GetStartPoint() == l.GetEndPoint()){
                                    tmpO.SetLine(l.GetEndPoint(), tmpM.GetEndPoint());
                                    tmpM.SetLine(l.GetEndPoint(), m_vecVertexes[(l1 - 1) % m_vecVertexes.Count]);
                                }else if (tmpM.GetEndPoint() == l.GetStartPoint() || tmpM.GetEndPoint() == l.GetEndPoint()){
                                    tmpM.SetLine(l.GetEndPoint(), tmpM.GetStartPoint());
                                    tmpO.SetStartPoint(l.GetEndPoint());
                                }else{
                                    tmpO.SetLine(l.GetEndPoint(), tmpM.GetEndPoint());
                                    tmpM.SetLine(l.GetEndPoint(), tmpM.GetStartPoint());
                                }
                                break;
                            case 11:
                                if (tmpL.GetStartPoint() == m.GetStartPoint() || tmpL.GetStartPoint() == m.GetEndPoint()){
                                    tmpN.SetLine(m.GetEndPoint(), tmpL.GetEndPoint());
                                    tmpL.SetLine(m.GetEndPoint(), m_vecVertexes[(k1 - 1) % m_vecVertexes.Count]);
                                }else if (tmpL.GetEndPoint() == m.GetStartPoint() || tmpL.GetEndPoint() == m.GetEndPoint()){
                                    tmpL.SetLine(m.GetEndPoint(), tmpL.GetStartPoint());
                                    tmpN.SetStartPoint(m.GetEndPoint());
                                }else{
                                    tmpN.SetLine(m.GetEndPoint(), tmpL.GetEndPoint());
                                    tmpL.SetLine(m.GetEndPoint(), tmpL.GetStartPoint());
                                }
                                tmpM.SetLine(m.GetEndPoint(), m_vecVertexes[(l1 - 1) % m_vecVertexes.Count]);
                                tmpO.SetStartPoint(m.GetEndPoint());
                                break;
                            case 12:
                                // At each end of the contact, compares the angle from the reversed
                                // edge to its following edge with the angle to the other edge's
                                // neighbouring edge. EqualDouble returning 0 on either side means
                                // the two angles coincide, and gives 1. The same sign on both
                                // sides passes the pair over. Opposite signs set reverseFlg, which
                                // makes the check below return 1.
                                double dAng1 = 0, dAng2 = 0, dAng3 = 0, dAng4 = 0;
                                Geo2DLine sbl, sbn, sbm;
                                sbl = new Geo2DLine(m_vecVertexes[k2], m_vecVertexes[k1]);
                                sbn = new Geo2DLine(m_vecVertexes[k2], m_vecVertexes[(k2 + 1) % m_vecVertexes.Count]);
                                sbm = new Geo2DLine(m_vecVertexes[l1], m_vecVertexes[(l1 - 1) % m_vecVertexes.Count]);
                                sbl.Get2LineAngle(sbn, ref dAng1);
                                sbl.Get2LineAngle(sbm, ref dAng2);
                                sbl.SetLine(m_vecVertexes[l2], m_vecVertexes[l1]);
                                sbn.SetLine(m_vecVertexes[l2], m_vecVertexes[(l2 + 1) % m_vecVertexes.Count]);
                                if (k1 == 0){
                                    sbm.SetLine(m_vecVertexes[k1], m_vecVertexes[m_vecVertexes.Count - 1]);
                                }else{
                                    sbm.SetLine(m_vecVertexes[k1], m_vecVertexes[(k1 - 1) % m_vecVertexes.Count]);
                                }
                                sbl.Get2LineAngle(sbn, ref dAng3);
                                sbl.Get2LineAngle(sbm, ref dAng4);

                                int iRes1 = Geo2DBase.EqualDouble(dAng1, dAng2, Geo2DBase.GetAnglePrecision());
                                int iRes2 = Geo2DBase.EqualDouble(dAng3, dAng4, Geo2DBase.GetAnglePrecision());
                                if (iRes1 == 0 || iRes2 == 0){
                                    return 1;
                                }
                                if (iRes1 == iRes2){
                                    continue;
                                }else{
                                    reverseFlg = true;
                                }
                                break;
                            case 13:
                                if (l.GetStartPoint().CheckRelation(m) == 0){
                                    tmpN = tmpL;
                                    tmpL.SetLine(l.GetStartPoint(), m_vecVertexes[(k1 - 1) % m_vecVertexes.Count]);
                                }else{
                                    tmpL.SetLine(l.GetEndPoint(), l.GetStartPoint());
                                }
                                if (m.GetStartPoint().CheckRelation(l) == 0){
                                    tmpO = tmpM;
                                    tmpM.SetLine(m.GetStartPoint(), m_vecVertexes[(l1 - 1) % m_vecVertexes.Count]);
                                }else{
                                    tmpM.SetLine(m.GetEndPoint(), m.GetStartPoint());
                                }
                                break;
                            default:
                                continue;
                        }

                        // Code 13 also returns 1 when exactly one vertex separates the two edges,
                        // that is when k2 + 1 equals l1 - 1 modulo the count. With k2 = 1 and l1 =
                        // 3, vertex 2 lies between them.
                        if (reverseFlg){
                            reverseFlg = false;
                            return 1;
                        }else if ((k2 + 1) % m_vecVertexes.Count == (l1 - 1) % m_vecVertexes.Count && iRslt == 13){
                            return 1;
                        }

                        // The angles of tmpN, tmpM and tmpO are measured from tmpL. When none is
                        // zero and tmpM and tmpO fall on opposite sides of tmpN under the angle
                        // precision, 1 is returned. Example: tmpN at 90, tmpM at 45 and tmpO at
                        // 180 returns 1, while tmpM at 45 and tmpO at 60 does not.
                        tmpL.Get2LineAngle(tmpN, ref dRlst);
                        tmpL.Get2LineAngle(tmpM, ref dRlst1);
                        tmpL.Get2LineAngle(tmpO, ref dRlst2);
                        if (Geo2DBase.EqualDouble(dRlst, 0) != 0 && Geo2DBase.EqualDouble(dRlst1, 0) != 0 && Geo2DBase.EqualDouble(dRlst2, 0) != 0){
                            if (Geo2DBase.EqualDouble(dRlst1, dRlst, Geo2DBase.GetAnglePrecision()) < 0 && Geo2DBase.EqualDouble(dRlst2, dRlst, Geo2DBase.GetAnglePrecision()) > 0){
                                return 1;
                            }else if (Geo2DBase.EqualDouble(dRlst1, dRlst, Geo2DBase.GetAnglePrecision()) > 0 && Geo2DBase.EqualDouble(dRlst2, dRlst, Geo2DBase.GetAnglePrecision()) < 0){
                                return 1;
                            }
                        }
                    }
                }
                return 0;
            }
            catch (Exception e){
                Log4net.ErrorFormat("{0}:致命的 {1}", MethodInfo.GetCurrentMethod().Name, e.ToString());
                return -1;
            }
        }
        // 面積の正負判定
        public int CheckArea(){
            // Returns 1 when GetCalcArea gives a positive sum, and 0 when it gives zero or a
            // negative sum, so a flat outline counts as 0. Returns -1 when the area is invalid or
            // the sum fails. The square (0,0), (1,0), (1,1), (0,1) sums to -1 and gives 0; the
            // same corners in reverse give 1.
            if (!GetValidity()){
                return -1;
            }

            double dArea = 0;
            int iRtn = GetCalcArea(ref dArea);
            if (iRtn != -1){
                if (dArea > 0){
                    return 1;
                }else{
                    return 0;
                }
            }

            return iRtn;
        }
        public int CheckShape(Geo2DArea chkArea){
            try{
                return 1;
            }
            catch (Exception e){
                Log4net.ErrorFormat("{0}:致命的 {1}", MethodInfo.GetCurrentMethod().Name, e.ToString());
                return -1;
            }
        }

        // エリア移動
        public int Move(double dx, double dy){
            // Moves each vertex by (dx, dy) in place. A vertex whose Move returns -1 stops the
            // loop with -1, leaving earlier vertices already moved. FixArea and the shape checks
            // are not run again afterwards.
            try{
                if (!GetValidity()){
                    return -1;
                }
                for (int i = 0; i < m_vecVertexes.Count; i++){
                    if (m_vecVertexes[i].Move(dx, dy) == -1){
                        return -1;
                    }
                }
            }
            catch (Exception e){
                Log4net.ErrorFormat("{0}:致命的 {1}", MethodInfo.GetCurrentMethod().Name, e.ToString());
                return -1;
            }
            return 0;
        }
        /// <summary>
        /// Applies MoveByAngle to each vertex in place. The first vertex that fails stops the loop
        /// with -1, and the vertices before it stay moved.
        /// </summary>
        public int MoveByAngle(double dAngle, double dDist){
            try{
                if (!GetValidity()){
                    return -1;
                }

                for (int i = 0; i < m_vecVertexes.Count; i++){
                    if (m_vecVertexes[i].MoveByAngle(dAngle, dDist) == -1){
                        return -1;
                    }
                }
            }
            catch (Exception e){
                Log4net.ErrorFormat("{0}:致命的 {1}", MethodInfo.GetCurrentMethod().Name, e.ToString());
                return -1;
            }
            return 0;
        }
        // エリア鏡像
        public int Mirror(Geo2DLine line){
            // Applies Mirror against line to each vertex in place. The line must be valid as well.
            // A failure partway leaves the earlier vertices already changed. Note that mirroring
            // turns the order of the outline around, which changes what CheckArea returns, and
            // nothing here corrects it.
            try{
                if (!GetValidity() || !line.GetValidity()){
                    return -1;
                }

                for (int i = 0; i < m_vecVertexes.Count; i++){
                    if (m_vecVertexes[i].Mirror(line) == -1){
                        return -1;
                    }
                }

                return 0;
            }
            catch (Exception e){
                Log4net.ErrorFormat("{0}:致命的 {1}", MethodInfo.GetCurrentMethod().Name, e.ToString());
                return -1;
            }
        }

        // 回転
        public int Rotate(Geo2DPoint basePoint, double dAngle){
            // Rotates each vertex about basePoint in place. There is no catch here, so exceptions
            // from the point method reach the caller, and a -1 partway leaves the earlier vertices
            // already rotated.
            if (!GetValidity() || !basePoint.GetValidity()){
                return -1;
            }

            for (int i = 0; i < m_vecVertexes.Count; i++){
                if (m_vecVertexes[i].Rotate(basePoint, dAngle) == -1){
                    return -1;
                }
            }

            return 0;
        }

        // エリアスケール
        public int Scale(Geo2DPoint basePnt, double dScale){
            // Scales each vertex from basePnt by one factor in place, with the same partial-update
            // behaviour on failure as Rotate and no catch.
            if (!GetValidity() || !basePnt.GetValidity()){
                return -1;
            }

            for (int i = 0; i < m_vecVertexes.Count; i++){
                if (m_vecVertexes[i].Scale(basePnt, dScale) == -1){
                    return -1;
                }
            }

            return 0;
        }
        public int Scale(Geo2DPoint basePnt, double dScaleX, double dScaleY){
            // Same as the single-factor Scale, but applies separate factors along x and y.
            if (!GetValidity() || !basePnt.GetValidity()){
                return -1;
            }

            for (int i = 0; i < m_vecVertexes.Count; i++){
                if (m_vecVertexes[i].Scale(basePnt, dScaleX, dScaleY) == -1){
                    return -1;
                }
            }

            return 0;
        }
        // エリア同士の合成
        public int GetAreaOrArea(Geo2DArea partnerArea, ref List<Geo2DArea> vecResultArea){
            // Combines this area with partnerArea and returns the pieces in vecResultArea. Returns
            // 2 when more than one piece was built, and 0 for a single piece or a shortcut case.
            // Returns -1 on invalid input, an out-of-range vertex or any exception. Shortcut cases
            // come from CheckRelation. Otherwise the crossings found by GetCrossedPoint in mode 2
            // are walked to trace each new outline, switching between the two boundaries at the
            // crossing points.
            try{
                if (!GetValidity() || !partnerArea.GetValidity()){
                    return -1;
                }

                int i, iRno, iErsh, iClose, oidx, iWidth, iJmp, iJumpCnt, iChkCan, iPosCur, iLastPntNo, iPntCnt, iAreaCheck;
                int iTmp = 0;
                double dMin = 0, dTmp = 0;
                double dAng = 0;
                double dLinDistTmp = 0;
                double dPntDistTmp = 0;

                List<Geo2DPoint> vecPnt = new List<Geo2DPoint>();
                List<List<int>> vecCinf = new List<List<int>>();
                List<Geo2DArea> iAreaMng = new List<Geo2DArea>();
                List<Geo2DArea> iCreMng = new List<Geo2DArea>();

                vecResultArea.Clear();

                if (CheckCorRange() == -1){
                    return -1;
                }

                if (partnerArea.CheckCorRange() == -1){
                    return -1;
                }

                Geo2DArea wArea1, wArea2;

                // 向きをそろえる
                wArea1 = new Geo2DArea(this);
                wArea2 = new Geo2DArea(partnerArea);
                int iArea1DirFlg = wArea1.CheckArea();
                if (iArea1DirFlg == 1){
                    wArea1.ReverseArea();
                }
                int iArea2DirFlg = wArea2.CheckArea();
                if (iArea2DirFlg == 1){
                    wArea2.ReverseArea();
                    iArea2DirFlg = 0;
                }

                List<Geo2DPoint> wVct1 = wArea1.GetVertexes();
                List<Geo2DPoint> wVct2 = wArea2.GetVertexes();

                // 包含関係判定
                int iRecl = wArea1.CheckRelation(wArea2);
                if (iRecl == 2 || iRecl == 4){
                    vecResultArea.Add(this);
                    return 0;
                }else if (iRecl == 1 || iRecl == 3){
                    if (iArea2DirFlg != iArea1DirFlg){
                        wArea2.ReverseArea();
                    }
                    vecResultArea.Add(wArea2);
                    return 0;
                }else if (iRecl == 12){
                    vecResultArea.Add(this);
                    return 0;
                }else if (iRecl == 7){
                    return 0;
                }else if (iRecl == -1){
                    return -1;
                }

                // 交点調査
                int iCrossCnt = wArea1.GetCrossedPoint(wArea2, ref vecPnt, ref vecCinf, 2);
                if (iCrossCnt <= 0 || iCrossCnt % 2 > 0){
                    return 0;
                }
                // The first crossing and its info row are appended again, so the index iPosCur +
                // 2·iJmp + 1 can reach one past the last real crossing. The appended row is the
                // same List<int> object as row 0, so marking row 0 as used also marks its copy.
                vecCinf.Add(vecCinf[0]);
                vecPnt.Add(vecPnt[0]);

                iAreaMng.Add(wArea1);
                iAreaMng.Add(wArea2);
                int iAreaCur = 0;
                iLastPntNo = 0;
                iPosCur = 0;
                iAreaCheck = 0;
                iPntCnt = 0;
                iChkCan = 1;

                // 新エリアの作成
                List<Geo2DPoint> vecNewArea = new List<Geo2DPoint>();
                // Each vecCinf row is [side, vertex index in area 1, vertex index in area 2]. Side
                // 1 or 2 picks which boundary to follow next (oidx = side - 1), and 0 marks a
                // crossing as used. Each step adds the crossing point and starts from vertex iRno
                // of the chosen boundary. It then either jumps to a later crossing on the same
                // edge, or adds the vertex and moves on. iLastPntNo is the crossing where the
                // current outline began.
                while (iChkCan > 0){
                    oidx = vecCinf[iPosCur][0] - 1;
                    vecNewArea.Add(vecPnt[iPosCur]);
                    iPntCnt++;

                    // When following area 2 with more than two crossings, iWidth = (iCrossCnt -
                    // iPosCur) / 2 candidates at odd offsets are examined. With 6 crossings and
                    // iPosCur at 2, the offsets are 1 and 3, meaning crossings 3 and 5. Otherwise
                    // only the crossing right after the current one is considered.
                    if (iCrossCnt > 2 && oidx == 1){
                        iWidth = (iCrossCnt - iPosCur) / 2;
                    }else{
                        iWidth = 1;
                    }
                    iRno = vecCinf[iPosCur][oidx + 1];
                    vecCinf[iPosCur][0] = 0;
                    iErsh = 1;

                    // skip is never changed, so this loop runs until one of its breaks: closing an
                    // outline, or jumping to another crossing.
                    for (int skip = 0; skip == 0; ){
                        // The outline closes when the current crossing and the starting crossing
                        // differ in parity and lie on the same edge, ending at iRno. The exception
                        // is another unused crossing on that edge lying between them by distance
                        // from vertex iRno. iErsh is 1 only before the first vertex step, so on
                        // that step the distance order must also agree.
                        if ((iLastPntNo + iPosCur) % 2 > 0 && vecCinf[iLastPntNo][oidx + 1] == iRno){
                            iAreaMng[oidx].GetVertexes()[iRno].GetDistant(vecPnt[iPosCur], ref dPntDistTmp);
                            iAreaMng[oidx].GetVertexes()[iRno].GetDistant(vecPnt[iLastPntNo], ref dLinDistTmp);
                            iClose = 0;
                            if (iErsh <= 0 || EqualDouble(dPntDistTmp, dLinDistTmp) > 0){
                                iClose = 1;
                                for (int m = 0; m < iCrossCnt; m++){
                                    if (vecCinf[m][0] > 0){
                                        if (vecCinf[m][oidx + 1] == vecCinf[iLastPntNo][oidx + 1]){
                                            iAreaMng[oidx].GetVertexes()[iRno].GetDistant(vecPnt[m], ref dAng);
                                            if (EqualDouble(dPntDistTmp, dAng) > 0 && EqualDouble(dLinDistTmp, dAng) < 0){
                                                iClose = 0;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            // On closing, the next unused crossing becomes the start of a new
                            // outline; when none is left the walk ends. The collected points go
                            // through the validating constructor, which throws, and so gives -1,
                            // for a piece that fails its checks.
                            if (iClose > 0){
                                for (iPosCur = 0; iPosCur < iCrossCnt && vecCinf[iPosCur][0] == 0; iPosCur++){

                                }
                                if (iPosCur >= iCrossCnt){
                                    iChkCan = 0;
                                }

                                iLastPntNo = iPosCur;
                                iCreMng.Add(new Geo2DArea(vecNewArea));
                                vecNewArea.Clear();
                                iAreaCheck++;
                                iPntCnt = 0;
                                break;
                            }
                        }

                        iJumpCnt = 0;
                        // Among unused candidate crossings on edge iRno that fit the distance
                        // order, the loop keeps the one that EqualDouble ranks above the current
                        // choice. Without a candidate, iJmp ends equal to iWidth and the walk adds
                        // the vertex instead.
                        iAreaMng[oidx].GetVertexes()[iRno].GetDistant(vecPnt[iPosCur], ref dPntDistTmp);
                        for (iJmp = 0; iJmp < iWidth; iJmp++){
                            if (vecCinf[iPosCur + iJmp * 2 + 1][0] > 0 && vecCinf[iPosCur + iJmp * 2 + 1][oidx + 1] == iRno){
                                iAreaMng[oidx].GetVertexes()[iRno].GetDistant(vecPnt[iPosCur + iJmp * 2 + 1], ref dTmp);
                                if (iErsh <= 0 || EqualDouble(dPntDistTmp, dTmp) > 0){
                                    if (iJumpCnt > 0){
                                        if (EqualDouble(dTmp, dMin) > 0){
                                            dMin = dTmp;
                                            iTmp = iJmp;
                                        }
                                    }else{
                                        iJumpCnt = 1;
                                        dMin = dTmp;
                                        iTmp = iJmp;
                                    }
                                }
                            }
                        }

                        if (iJumpCnt == 1){
                            iJmp = iTmp;
                        }
                        if (iJmp < iWidth){
                            iPosCur += iJmp * 2 + 1;
                            break;
                        }
                        // The vertex is added and the walk moves forward on the same boundary,
                        // wrapping at the end: vertex 3 of a square is followed by vertex 0. iErsh
                        // = 0 drops the distance-order condition for later steps.
                        vecNewArea.Add(iAreaMng[oidx].GetVertexes()[iRno]);
                        iPntCnt++;
                        iRno++;
                        iRno %= iAreaMng[oidx].GetVertexes().Count;
                        iErsh = 0;
                    }
                }

                if (iPntCnt > 0){
                    iAreaCheck++;
                }

                for (i = 0; i < iAreaCheck; i++){
                    iCreMng[i].FixArea();
                }
                // Partitions the pieces in place so that those with CheckArea 0 come first,
                // swapping each such piece into slot iAreaCur.
                for (i = 0; i < iAreaCheck; i++){
                    if (iCreMng[i].CheckArea() == 0){
                        Geo2DArea tmpArea = iCreMng[iAreaCur];
                        iCreMng[iAreaCur] = iCreMng[i];
                        iCreMng[i] = tmpArea;
                        iAreaCur++;
                    }
                }

                for (i = 0; i < iAreaCheck; i++){
                    vecResultArea.Add(iCreMng[i]);
                }

                // If this area had a positive sum on entry, every piece is reversed back to that
                // orientation.
                if (iArea1DirFlg == 1){
                    for (i = 0; i < vecResultArea.Count; i++){
                        vecResultArea[i].ReverseArea();
                    }
                }

                if (iAreaCheck > 0){
                    if (iAreaCheck > 1){
                        return 2;
                    }else{
                        return 0;
                    }
                }else{
                    return 0;
                }
            }
            catch (Exception e){
                Log4net.ErrorFormat("{0}:致命的 {1}", MethodInfo.GetCurrentMethod().Name, e.ToString());
                return -1;
            }
        }
        /// <summary>
        /// == operator
        /// </summary>
        /// <param name="chkArea1">area</param>
        /// <param name="chkArea2">area</param>
        /// <returns>Compare result</returns>
        public static bool operator ==(Geo2DArea chkArea1, Geo2DArea chkArea2) {
            // Nulls compare equal only to null. Otherwise both areas must be valid, so an invalid
            // area is never == even to itself. The vertices must then match one by one, in the
            // same order and from the same start. The same outline starting at another vertex, or
            // listed in reverse, compares unequal.
            if ((object)chkArea1 == null || (object)chkArea2 == null){
                return (object)chkArea1 == (object)chkArea2;
            }
            if (!chkArea1.GetValidity() || !chkArea2.GetValidity()){
                return false;
            }
            if (chkArea1.m_vecVertexes.Count != chkArea2.m_vecVertexes.Count){
                return false;
            }
            for (int i = 0; i < chkArea1.m_vecVertexes.Count; i++){
                if (chkArea1.m_vecVertexes[i] != chkArea2.m_vecVertexes[i]){
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// != operator
        /// </summary>
        /// <param name="chkArea1">area</param>
        /// <param name="chkArea2">area</param>
        /// <returns>Compare result</returns>
        public static bool operator !=(Geo2DArea chkArea1, Geo2DArea chkArea2) {
            // Defined as the negation of ==, so an invalid area is != to any area, including
            // itself.
            return !(chkArea1 == chkArea2);
        }

        /// <summary>
        /// Compare Object
        /// </summary>
        /// <param name="obj">object</param>
        /// <returns>Compare result</returns>
        public override bool Equals(object obj){
            // The final test, unlike operator ==, applies List == to the two vertex lists, which
            // compares references. Two areas are Equals only when they hold the very same list
            // object.
            if (obj == null){
                return false;
            }

            Geo2DArea pnt = obj as Geo2DArea;
            if ((object)pnt == null){
                return false;
            }
            if (!GetValidity() || !pnt.GetValidity()){
                return false;
            }
            return this.m_vecVertexes == pnt.m_vecVertexes;
        }


        public override int GetHashCode(){
            // Uses the list's own hash, which List<T> takes from object, so it agrees with the
            // reference comparison in Equals.
            return m_vecVertexes.GetHashCode();
        }

        // クリップエリアの作成
        public int GetClipAreaByArea(int iInsideFlg, Geo2DArea partnerArea, ref List<Geo2DArea> vecResultArea){
            // Clips this area by partnerArea. With iInsideFlg 1, CheckRelation shortcuts are tried
            // and the rest is handed to GetAreaAndArea. Any other value uses a second shortcut
            // table and then walks the crossings from GetCrossedPoint in mode 0, following the
            // partner backward. Returns 0, 1 or 2 depending on the case. Returns -1 for invalid
            // input, out-of-range vertices, a failed CheckRelation or any exception.
            try{
                if (!GetValidity() || !partnerArea.GetValidity()){
                    return -1;
                }

                vecResultArea.Clear();

                if (CheckCorRange() == -1){
                    return -1;
                }
                if (partnerArea.CheckCorRange() == -1){
                    return -1;
                }

                List<Geo2DPoint> vecPnt = new List<Geo2DPoint>();
                List<List<int>> vecCinf = new List<List<int>>();
                List<Geo2DArea> iAreaBuf = new List<Geo2DArea>();

                int iRecl, iCrossCnt, iChkCan, iRno, oidx, i, iErsh, iClose, iWidth, iJmp, iNext, iPosCur, iLastPntNo, iPntCnt, iAreaCheck;
                double dTmp = 0;
                double dAng = 0;
                double dLinDistTmp = 0, dPntDistTmp = 0;

                // 向きをそろえる
                Geo2DArea wArea1 = new Geo2DArea(this);
                Geo2DArea wArea2 = new Geo2DArea(partnerArea);
                if (wArea1.CheckArea() == 1){
                    wArea1.ReverseArea();
                }
                if (wArea2.CheckArea() == 1){
                    wArea2.ReverseArea();
                }

                List<Geo2DPoint> wVct1 = wArea1.GetVertexes();
                List<Geo2DPoint> wVct2 = wArea2.GetVertexes();

                // 包含関係判定
                iRecl = wArea1.CheckRelation(wArea2);
                if (iRecl == -1){
                    return -1;
                }
                // With iInsideFlg 1: codes 2 and 4 return wArea2 turned to match this area's
                // CheckArea, with result 0. Codes 1, 3 and 12 return this instance itself, with 1.
                // Codes 7 and 6 return 0 with nothing added. Remaining codes fall through to
                // GetAreaAndArea.
                if (iInsideFlg == 1){
                    if (iRecl == 2 || iRecl == 4){
                        if (CheckArea() != wArea2.CheckArea()){
                            wArea2.ReverseArea();
                        }
                        vecResultArea.Add(wArea2);
                        return 0;
                    }else if (iRecl == 1 || iRecl == 3){
                        vecResultArea.Add(this);
                        return 1;
                    }else if (iRecl == 12){
                        vecResultArea.Add(this);
                        return 1;
                    }else if (iRecl == 7){
                        return 0;
                    }else if (iRecl == 6){
                        return 0;
                    }
                }else{
                    // Otherwise: code 2 returns this instance plus wArea2 turned opposite to this
                    // area, with result 2. Codes 1, 3 and 12 return 0 with nothing added. Codes 7
                    // and 6 return this instance with 1. Other codes go on to the crossing walk.
                    if (iRecl == 2){
                        vecResultArea.Add(this);
                        if (wArea2.CheckArea() == CheckArea()){
                            wArea2.ReverseArea();
                        }
                        vecResultArea.Add(wArea2);
                        return 2;
                    }else if (iRecl == 1 || iRecl == 3){
                        return 0;
                    }else if (iRecl == 12){
                        return 0;
                    }else if (iRecl == 7){
                        vecResultArea.Add(this);
                        return 1;
                    }else if (iRecl == 6){
                        vecResultArea.Add(this);
                        return 1;
                    }
                }

                if (iInsideFlg == 1){
                    // GetAreaAndArea clears vecResultArea itself and uses the original
                    // partnerArea, not the turned copy.
                    return GetAreaAndArea(partnerArea, ref vecResultArea);
                }

                // 交点調査
                iCrossCnt = wArea1.GetCrossedPoint(wArea2, ref vecPnt, ref vecCinf, 0);
                // Having no crossings at this point throws, and the catch turns that into -1.
                if (iCrossCnt == 0 || vecPnt.Count == 0 || vecCinf.Count == 0){
                    Log4net.ErrorFormat("{0}:交点がない", MethodInfo.GetCurrentMethod().Name);
                    throw new Exception("交点がない");
                }
                vecCinf.Add(vecCinf[0]);
                vecPnt.Add(vecPnt[0]);
                iAreaBuf.Add(wArea1);
                iAreaBuf.Add(wArea2);
                iLastPntNo = 0;
                iPosCur = 0;
                iAreaCheck = 0;
                iPntCnt = 0;

                // 新エリアの作成
                iChkCan = 1;
                List<Geo2DPoint> vecNewArea = new List<Geo2DPoint>();
                Geo2DArea tmpNewArea = new Geo2DArea(this);
                // Upper bound on the points one outline may collect: n1·n2 + n1 + n2, so 4·4 + 4 +
                // 4 = 24 for two squares. Going past it clears the result and throws, which ends a
                // walk that keeps adding vertices.
                int iMaxSize = GetVertexes().Count * partnerArea.GetVertexes().Count + GetVertexes().Count + partnerArea.GetVertexes().Count;
                while (iChkCan > 0){
                    // The walk is the same as in GetAreaOrArea, except that a closed outline goes
                    // through SetVertexes. Only pieces with at least three vertices and CheckArea
                    // 0 are kept; pieces with the other orientation are left out.
                    oidx = vecCinf[iPosCur][0] - 1;
                    vecNewArea.Add(vecPnt[iPosCur]);
                    iPntCnt++;

                    if (iCrossCnt > 2 && oidx == 1){
                        iWidth = (iCrossCnt - iPosCur) / 2;
                    }else{
                        iWidth = 1;
                    }
                    iRno = vecCinf[iPosCur][oidx + 1];
                    vecCinf[iPosCur][0] = 0;
                    iErsh = 1;

                    for (int skip = 0; skip == 0; ){
                        if ((iLastPntNo + iPosCur) % 2 > 0 && vecCinf[iLastPntNo][oidx + 1] == iRno){
                            iAreaBuf[oidx].GetVertexes()[iRno].GetDistant(vecPnt[iPosCur], ref dPntDistTmp);
                            iAreaBuf[oidx].GetVertexes()[iRno].GetDistant(vecPnt[iLastPntNo], ref dLinDistTmp);
                            iClose = 0;
                            if (iErsh <= 0 || EqualDouble(dPntDistTmp, dLinDistTmp) > 0){
                                iClose = 1;
                                for (int m = 0; m < iCrossCnt; m++){
                                    if (vecCinf[m][0] > 0){
                                        if (vecCinf[m][oidx + 1] == vecCinf[iLastPntNo][oidx + 1]){
                                            iAreaBuf[oidx].GetVertexes()[iRno].GetDistant(vecPnt[m], ref dAng);
                                            if (EqualDouble(dPntDistTmp, dAng) > 0 && EqualDouble(dLinDistTmp, dAng) < 0){
                                                iClose = 0;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            if (iClose > 0){
                                for (iPosCur = 0; iPosCur < iCrossCnt && vecCinf[iPosCur][0] == 0; iPosCur++){

                                }
                                if (iPosCur >= iCrossCnt){
                                    iChkCan = 0;
                                }
                                iLastPntNo = iPosCur;
                                tmpNewArea = new Geo2DArea();
                                tmpNewArea.SetVertexes(vecNewArea);
                                tmpNewArea.FixArea();
                                if (tmpNewArea.m_vecVertexes.Count >= 3){
                                    if (tmpNewArea.CheckArea() == 0){
                                        vecResultArea.Add(tmpNewArea);
                                        iAreaCheck++;
                                    }
                                }
                                vecNewArea = new List<Geo2DPoint>();
                                iPntCnt = 0;
                                break;
                            }
                        }

                        // Takes the first unused candidate crossing on edge iRno that fits the
                        // distance order. It then checks later candidates for one lying between
                        // the current crossing and that choice by distance from vertex iRno,
                        // moving the choice to each such candidate in turn.
                        for (iJmp = 0; iJmp < iWidth; iJmp++){
                            if (vecCinf[iPosCur + iJmp * 2 + 1][0] > 0 && vecCinf[iPosCur + iJmp * 2 + 1][oidx + 1] == iRno){
                                iAreaBuf[oidx].GetVertexes()[iRno].GetDistant(vecPnt[iPosCur], ref dPntDistTmp);
                                iAreaBuf[oidx].GetVertexes()[iRno].GetDistant(vecPnt[iPosCur + iJmp * 2 + 1], ref dLinDistTmp);
                                if (iErsh <= 0 || EqualDouble(dPntDistTmp, dLinDistTmp) > 0){
                                    break;
                                }
                            }
                        }

                        if (iJmp < iWidth){
                            for (iNext = iJmp + 1; iNext < iWidth; iNext++){
                                if (vecCinf[iPosCur + iNext * 2 + 1][0] > 0 && vecCinf[iPosCur + iNext * 2 + 1][oidx + 1] == iRno){
                                    iAreaBuf[oidx].GetVertexes()[iRno].GetDistant(vecPnt[iPosCur + iNext * 2 + 1], ref dTmp);
                                    if (EqualDouble(dPntDistTmp, dTmp) > 0 && EqualDouble(dLinDistTmp, dTmp) < 0){
                                        iJmp = iNext;
                                        dLinDistTmp = dTmp;
                                    }
                                }
                            }

                            // After the jump, the walk ends if every crossing is used, and
                            // otherwise continues from the new crossing.
                            iPosCur += iJmp * 2 + 1;
                            iNext = 0;
                            for (; iNext < iCrossCnt && vecCinf[iNext][0] == 0; iNext++){

                            }
                            if (iNext < iCrossCnt){
                                break;
                            }
                            iChkCan = 0;
                            break;
                        }
                        vecNewArea.Add(iAreaBuf[oidx].GetVertexes()[iRno]);
                        if (vecNewArea.Count > iMaxSize){
                            vecResultArea.Clear();
                            Log4net.ErrorFormat("{0}: 頂点数超過", MethodInfo.GetCurrentMethod().Name);
                            throw new Exception("頂点数超過");
                        }
                        iPntCnt++;
                        // On area 1 the walk steps forward. On area 2 it adds Count - 1, which
                        // with the modulo steps one vertex backward: from vertex 0 of a 4-vertex
                        // partner it goes to vertex 3.
                        if (oidx == 0){
                            iRno++;
                        }else{
                            iRno += iAreaBuf[oidx].GetVertexes().Count - 1;
                        }
                        iRno %= iAreaBuf[oidx].GetVertexes().Count;
                        iErsh = 0;
                    }
                }

                // Points still pending when the walk ends are tried as one last piece under the
                // same three-vertex and orientation rules.
                if (iPntCnt > 0){
                    tmpNewArea = new Geo2DArea();
                    tmpNewArea.SetVertexes(vecNewArea);
                    tmpNewArea.FixArea();
                    if (tmpNewArea.m_vecVertexes.Count >= 3){
                        if (tmpNewArea.CheckArea() == 0){
                            vecResultArea.Add(tmpNewArea);
                            iAreaCheck++;
                        }
                    }
                }

                // When this area has a positive sum, every piece is reversed to match it.
                for (i = 0; i < vecResultArea.Count; i++){
                    if (CheckArea() == 1){
                        vecResultArea[i].ReverseArea();
                    }
                }
                return 0;
            }
            catch (Exception e){
                Log4net.ErrorFormat("{0}:致命的 {1}", MethodInfo.GetCurrentMethod().Name, e.ToString());
                return -1;
            }
        }
        // エリアとエリアの合成・・・Geo2DArea-Geo2DArea
        public int GetAreaAndArea(Geo2DArea partnerArea, ref List<Geo2DArea> vecResultArea){
            // Traces outlines from the crossings of this area and partnerArea that GetCrossedPoint
            // finds in mode 1. Returns 0 when at least one piece was built and 1 otherwise, and -1
            // on any exception. It checks neither validity nor coordinate range itself. With no
            // crossings at all, vecCinf[0] throws and the catch returns -1.
            try{
                vecResultArea.Clear();
                List<Geo2DPoint> vecPnt = new List<Geo2DPoint>();
                List<List<int>> vecCinf = new List<List<int>>();
                List<Geo2DArea> iAreaBuf = new List<Geo2DArea>();
                List<Geo2DArea> iCreMng = new List<Geo2DArea>();

                int oidx, i, iCrossCnt, iRno, iChkCan, iErsh, iClose, iWidth, iJmp, iJumpCnt, iPosCur, iLastPntNo, iPntCnt, iAreaCheck;
                int iTmp = 0;
                double dTmp = 0;
                double dMax = 0;
                double dLinDistTmp = 0, dPntDistTmp = 0;

                // 向きをそろえる
                Geo2DArea wArea1 = new Geo2DArea(this);
                Geo2DArea wArea2 = new Geo2DArea(partnerArea);
                int iArea1DirFlg = wArea1.CheckArea();
                if (iArea1DirFlg == 1){
                    wArea1.ReverseArea();
                }
                if (wArea2.CheckArea() == 1){
                    wArea2.ReverseArea();
                }

                List<Geo2DPoint> wVct1 = wArea1.GetVertexes();
                List<Geo2DPoint> wVct2 = wArea2.GetVertexes();

                // 交点調査
                iCrossCnt = wArea1.GetCrossedPoint(wArea2, ref vecPnt, ref vecCinf, 1);
                // :交点リストの決定
                vecCinf.Add(vecCinf[0]);
                vecPnt.Add(vecPnt[0]);

                iAreaBuf.Add(wArea1);
                iAreaBuf.Add(wArea2);
                iLastPntNo = 0;
                iPosCur = 0;
                iAreaCheck = 0;
                iPntCnt = 0;
                iChkCan = 1;

                // :新エリアの作成
                List<Geo2DPoint> vecNewArea = new List<Geo2DPoint>();
                int iMaxSize = GetVertexes().Count * partnerArea.GetVertexes().Count + GetVertexes().Count + partnerArea.GetVertexes().Count;
                while (iChkCan > 0){
                    // The side code maps the other way round from GetAreaOrArea, oidx = 2 - side:
                    // side 2 follows area 1 and side 1 follows area 2.
                    oidx = 2 - vecCinf[iPosCur][0];
                    vecNewArea.Add(vecPnt[iPosCur]);
                    iPntCnt++;

                    if (iCrossCnt > 2 && oidx == 1){
                        iWidth = (iCrossCnt - iPosCur) / 2;
                    }else{
                        iWidth = 1;
                    }
                    iRno = vecCinf[iPosCur][oidx + 1];
                    vecCinf[iPosCur][0] = 0;
                    iErsh = 1;

                    for (int skip = 0; skip == 0; ){
                        if ((iLastPntNo + iPosCur) % 2 > 0 && vecCinf[iLastPntNo][oidx + 1] == iRno){
                            iAreaBuf[oidx].GetVertexes()[iRno].GetDistant(vecPnt[iPosCur], ref dPntDistTmp);
                            iAreaBuf[oidx].GetVertexes()[iRno].GetDistant(vecPnt[iLastPntNo], ref dLinDistTmp);
                            iClose = 0;
                            if (iErsh <= 0 || EqualDouble(dPntDistTmp, dLinDistTmp) > 0){
                                iClose = 1;
                                for (int m = 0; m < iCrossCnt; m++){
                                    if (vecCinf[m][0] > 0){
                                        if (vecCinf[m][oidx + 1] == vecCinf[iLastPntNo][oidx + 1]){
                                            iAreaBuf[oidx].GetVertexes()[iRno].GetDistant(vecPnt[m], ref dTmp);
                                            if (EqualDouble(dPntDistTmp, dTmp) > 0 && EqualDouble(dLinDistTmp, dTmp) < 0){
                                                iClose = 0;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            if (iClose > 0){
                                for (iPosCur = 0; iPosCur < iCrossCnt && vecCinf[iPosCur][0] == 0; iPosCur++){

                                }
                                if (iPosCur >= iCrossCnt){
                                    iChkCan = 0;
                                }
                                iLastPntNo = iPosCur;
                                iCreMng.Add(new Geo2DArea(vecNewArea));
                                vecNewArea.Clear();
                                iAreaCheck++;
                                iPntCnt = 0;
                                break;
                            }
                        }
                        iJumpCnt = 0;
                        // dPntDistTmp is the distance from vertex iRno to the current crossing
                        // when that crossing lies on edge iRno. Otherwise it is set to
                        // GetMaxCorX(), and the order test compares candidates against that value.
                        if (vecCinf[iPosCur][oidx + 1] == iRno){
                            iAreaBuf[oidx].GetVertexes()[vecCinf[iPosCur][oidx + 1]].GetDistant(vecPnt[iPosCur], ref dPntDistTmp);
                        }else{
                            dPntDistTmp = GetMaxCorX();
                        }

                        // Keeps the candidate crossing on edge iRno with the largest distance that
                        // EqualDouble still ranks below dPntDistTmp, starting from the first
                        // acceptable candidate.
                        for (iJmp = 0; iJmp < iWidth; iJmp++){
                            if (vecCinf[iPosCur + iJmp * 2 + 1][0] > 0 && vecCinf[iPosCur + iJmp * 2 + 1][oidx + 1] == iRno){
                                iAreaBuf[oidx].GetVertexes()[iRno].GetDistant(vecPnt[iPosCur + iJmp * 2 + 1], ref dLinDistTmp);
                                if (iErsh <= 0 || EqualDouble(dPntDistTmp, dLinDistTmp) > 0){
                                    if (iJumpCnt == 1){
                                        if (EqualDouble(dLinDistTmp, dMax) > 0 && EqualDouble(dPntDistTmp, dLinDistTmp) > 0){
                                            dMax = dLinDistTmp;
                                            iTmp = iJmp;
                                        }
                                    }else{
                                        iJumpCnt = 1;
                                        dMax = dLinDistTmp;
                                        iTmp = iJmp;
                                    }
                                }
                            }
                        }
                        if (iJumpCnt == 1){
                            iJmp = iTmp;
                        }

                        if (iJmp < iWidth){
                            iPosCur += iJmp * 2 + 1;
                            break;
                        }
                        vecNewArea.Add(iAreaBuf[oidx].GetVertexes()[iRno]);
                        if (vecNewArea.Count > iMaxSize){
                            vecResultArea.Clear();
                            Log4net.ErrorFormat("{0}:頂点数超過", MethodInfo.GetCurrentMethod().Name);
                            throw new Exception("頂点数超過");
                        }
                        iPntCnt++;
                        iRno++;
                        iRno %= iAreaBuf[oidx].m_vecVertexes.Count;
                        iErsh = 0;
                    }
                }
                if (iPntCnt > 0){
                    iAreaCheck++;
                }
                // Every piece is cleaned with FixArea. Those still holding three or more vertices
                // are returned, reversed when this area had a positive sum.
                for (i = 0; i < iAreaCheck; i++){
                    iCreMng[i].FixArea();
                }

                for (i = 0; i < iAreaCheck; i++){
                    if (iCreMng[i].m_vecVertexes.Count >= 3){
                        vecResultArea.Add(iCreMng[i]);
                    }
                }

                if (iArea1DirFlg == 1){
                    for (i = 0; i < vecResultArea.Count; i++){
                        vecResultArea[i].ReverseArea();
                    }
                }
                if (iAreaCheck > 0){
                    return 0;
                }else{
                    return 1;
                }
            }
            catch (Exception e){
                Log4net.ErrorFormat("{0}:致命的 {1}",  MethodInfo.GetCurrentMethod().Name, e.ToString());
                return -1;
            }
        }
        // 面積の計算
        public int GetCalcArea(ref double dArea){
            // Sums (y1 + y2)·(x2 - x1) / 2 over all edges, the closing edge included; this is the
            // trapezoid rule for the signed area. The sign is negative when the vertices run
            // counter-clockwise with y pointing up: the square (0,0), (1,0), (1,1), (0,1) gives 0
            // + 0 - 1 + 0 = -1. Returns 0 with dArea set, or -1 for an invalid area, an
            // out-of-range vertex or an exception.
            try{
                if (!GetValidity()){
                    return -1;
                }

                if (CheckCorRange() == -1){
                    return -1;
                }

                dArea = 0;
                for (int i = 0; i < m_vecVertexes.Count; i++){
                    double x1, x2, y1, y2;
                    x1 = m_vecVertexes[i].GetX();
                    y1 = m_vecVertexes[i].GetY();
                    if (i != m_vecVertexes.Count - 1){
                        x2 = m_vecVertexes[i + 1].GetX();
                        y2 = m_vecVertexes[i + 1].GetY();
                    }else{
                        x2 = m_vecVertexes[0].GetX();
                        y2 = m_vecVertexes[0].GetY();
                    }
                    dArea = dArea + ((y1 + y2) * (x2 - x1) / 2);
                }
                return 0;
            }
            catch (Exception e){
                Log4net.ErrorFormat("{0}:致命的 {1}", MethodInfo.GetCurrentMethod().Name, e.ToString());
                return -1;
            }
        }
        // エリア交点
        public int GetCross(Geo2DArea area, ref List<Geo2DPoint> vecCrossPnt){
            // Collects each distinct point where an edge of this area meets an edge of area, then
            // sorts them by Geo2DPoint's own ordering. Returns 2 when there are none, 0 when
            // CheckRelation also returns 0, and 1 otherwise. Returns -1 on invalid input,
            // out-of-range vertices, a failed edge test or an exception.
            try{
                if (!GetValidity() || !area.GetValidity()){
                    return -1;
                }

                vecCrossPnt.Clear();
                if (CheckCorRange() == -1){
                    return -1;
                }
                if (area.CheckCorRange() == -1){
                    return -1;
                }


                for (int i = 0; i < m_vecVertexes.Count; i++){
                    Geo2DLine line1 = new Geo2DLine(m_vecVertexes[i], m_vecVertexes[(i + 1) % m_vecVertexes.Count]);
                    List<Geo2DPoint> vecPnt = area.GetVertexes();
                    for (int j = 0; j < vecPnt.Count; j++){
                        Geo2DLine line2 = new Geo2DLine(vecPnt[j], vecPnt[(j + 1) % vecPnt.Count]);
                        List<Geo2DPoint> vecCrosspnt = new List<Geo2DPoint>();
                        int iCrossFlg = line1.GetCross(line2, ref vecCrosspnt);
                        if (iCrossFlg == -1){
                            return -1;
                        }
                        // Edge results of 2 add nothing. Duplicates are filtered with IndexOf, so
                        // Geo2DPoint's Equals decides whether two crossings are the same point.
                        if (iCrossFlg != 2){
                            for (int k = 0; k < vecCrosspnt.Count; k++){
                                if (vecCrossPnt.IndexOf(vecCrosspnt[k]) == -1){
                                    vecCrossPnt.Add(vecCrosspnt[k]);
                                }
                            }
                        }
                    }
                }

                if (vecCrossPnt.Count > 0){
                    // 交点を近い順にソート
                    vecCrossPnt.Sort();
                }

                if (vecCrossPnt.Count == 0){
                    return 2;
                }

                if (CheckRelation(area) == 0){
                    return 0;
                }
                return 1;
            }
            catch (Exception e){
                Log4net.ErrorFormat("{0}:致命的 {1}", MethodInfo.GetCurrentMethod().Name, e.ToString());
                return -1;
            }
        }
        // エリアの距離
        public int GetDistant(Geo2DArea area, ref double dDist){
            // Takes the smallest distance from any own edge to area, with the first edge giving
            // the starting value. A later edge at distance zero under EqualDouble returns 0 at
            // once. Afterwards, CheckRelation codes 1, 2, 3, 4, 6 and 12 force the distance to 0,
            // and -1 turns the call into a failure with dDist set to 0.
            try{
                if (!GetValidity() || !area.GetValidity()){
                    return -1;
                }

                if (CheckCorRange() == -1){
                    return -1;
                }
                if (area.CheckCorRange() == -1){
                    return -1;
                }
                dDist = 0;
                for (int i = 0; i < m_vecVertexes.Count; i++){
                    Geo2DLine line1 = new Geo2DLine(m_vecVertexes[i], m_vecVertexes[(i + 1) % m_vecVertexes.Count]);
                    if (i == 0){
                        if (line1.GetDistant(area, ref dDist) == -1){
                            return -1;
                        }
                        continue;
                    }

                    double dLineDist = 0;
                    if (line1.GetDistant(area, ref dLineDist) == -1){
                        return -1;
                    }

                    if (EqualDouble(dLineDist, 0) <= 0)
                    {
                        dDist = 0;
                        return 0;
                    } else if (EqualDouble(dLineDist, dDist) < 0)
                    {
                        dDist = dLineDist;
                    }
                }

                int iPosRelation = CheckRelation(area);
                if (iPosRelation == 2 || iPosRelation == 4 || iPosRelation == 1 || iPosRelation == 3 || iPosRelation == 12 || iPosRelation == 6){
                    dDist = 0;
                    return 0;
                }else if (iPosRelation == -1){
                    dDist = 0;
                    return -1;
                }
                return 0;
            }
            catch (Exception e){
                Log4net.ErrorFormat("{0}:致命的 {1}", MethodInfo.GetCurrentMethod().Name, e.ToString());
                return -1;
            }
        }
        // エリアの外接矩形
        public int GetMinMax(ref Geo2DPoint min, ref Geo2DPoint max){
            // Sets min and max to the first vertex and then widens them one coordinate at a time.
            // A value replaces the minimum when it is less than the precision above it, and
            // replaces the maximum only when it is more than the precision beyond it. A value
            // within the precision above the current minimum therefore still overwrites it. An
            // empty vertex list leaves both untouched and returns 0.
            try{
                if (!GetValidity()){
                    return -1;
                }

                for (int i = 0; i < m_vecVertexes.Count; i++){
                    if (i == 0){
                        min = m_vecVertexes[0];
                        max = m_vecVertexes[0];
                    }else{
                        if (m_vecVertexes[i].GetX() - min.GetX() < Geo2DBase.GetCoordinatePrecision()){
                            min.SetX(m_vecVertexes[i].GetX());
                        }
                        if (m_vecVertexes[i].GetY() - min.GetY() < Geo2DBase.GetCoordinatePrecision()){
                            min.SetY(m_vecVertexes[i].GetY());
                        }
                        if (m_vecVertexes[i].GetX() - max.GetX() > Geo2DBase.GetCoordinatePrecision()){
                            max.SetX(m_vecVertexes[i].GetX());
                        }
                        if (m_vecVertexes[i].GetY() - max.GetY() > Geo2DBase.GetCoordinatePrecision()){
                            max.SetY(m_vecVertexes[i].GetY());
                        }
                    }
                }

                return 0;
            }
            catch (Exception e){
                Log4net.ErrorFormat("{0}:致命的 {1}", MethodInfo.GetCurrentMethod().Name, e.ToString());
                return -1;
            }
        }
        // エリアの長さ
        public int GetLength(ref double dAreaLen){
            // Adds the lengths of all edges, including the closing edge from the last vertex back
            // to the first; a unit square gives 4.
            try{
                if (!GetValidity()){
                    return -1;
                }

                dAreaLen = 0;
                for (int i = 0; i < m_vecVertexes.Count; i++){
                    double dDist = 0;
                    m_vecVertexes[i].GetDistant(m_vecVertexes[(i + 1) % m_vecVertexes.Count], ref dDist);
                    dAreaLen = dAreaLen + dDist;
                }

                return 0;
            }
            catch (Exception e){
                Log4net.ErrorFormat("{0}:致命的 {1}", MethodInfo.GetCurrentMethod().Name, e.ToString());
                return -1;
            }
        }
        // エリア線分
        public int GetLines(ref List<Geo2DLine> vecAreaLines){
            try{
                return 0;
            }
            catch (Exception e){
                Log4net.ErrorFormat("{0}:致命的 {1}", MethodInfo.GetCurrentMethod().Name, e.ToString());
                return -1;
            }
        }
        // エリアの中心
        public int GetCenter(ref Geo2DPoint centerPnt){
            // Returns the plain average of the vertex coordinates, not the area centroid: (0,0),
            // (2,0), (2,2), (0,2) gives (1,1). With an empty vertex list both sums are 0 and the
            // double division yields NaN.
            try{
                if (!GetValidity()){
                    return -1;
                }

                double dTotalX = 0;
                double dTotalY = 0;
                for (int i = 0; i < m_vecVertexes.Count; i++){
                    dTotalX = dTotalX + m_vecVertexes[i].GetX();
                    dTotalY = dTotalY + m_vecVertexes[i].GetY();
                }

                centerPnt.SetX(dTotalX / m_vecVertexes.Count);
                centerPnt.SetY(dTotalY / m_vecVertexes.Count);

                return 0;
            }
            catch (Exception e){
                Log4net.ErrorFormat("{0}:致命的 {1}", MethodInfo.GetCurrentMethod().Name, e.ToString());
                return -1;
            }
        }
        // エリアから線分でクリップ
        public int GetCutAreaByLine(Geo2DLine line, ref List<Geo2DArea> vecResultArea){
            // Cuts the area along line and returns the pieces. A copy is turned to a positive sum,
            // its vertices become a ring of PointInfo nodes, and the line is reduced to pieces
            // relative to the copy. The end points of those pieces are linked into the ring, and
            // the resulting graph is walked to trace each area. Returns 1 for a single result, the
            // uncut area included, 0 for several, and -1 on invalid input or any exception.
            if (!GetValidity() || !line.GetValidity()){
                return -1;
            }

            vecResultArea.Clear();
            List<PointInfo> vecPnt = new List<PointInfo>();
            try{
                Geo2DArea myArea = new Geo2DArea(this);
                int iAreaFlg = myArea.CheckArea();
                if (iAreaFlg == -1){
                    return -1;
                }
                // 時計回りに修正
                if (iAreaFlg == 0){
                    myArea.ReverseArea();
                }

                // Each node's next list holds its outgoing links. The ring gives each vertex a
                // link to the following vertex, and the last vertex links back to the first.
                PointInfo preVtxInfo = null;
                List<Geo2DPoint> vecAreaPnt = myArea.GetVertexes();
                for (int i = 0; i < vecAreaPnt.Count; i++){
                    PointInfo vtxInfo = new PointInfo();
                    vtxInfo.point = vecAreaPnt[i];
                    if (preVtxInfo != null){
                        preVtxInfo.next.Add(vtxInfo);
                    }
                    vecPnt.Add(vtxInfo);
                    preVtxInfo = vtxInfo;
                }
                preVtxInfo.next.Add(vecPnt[0]);


                List<Geo2DLine> vecClipLine = new List<Geo2DLine>();

                // GetClipLineByArea with flag 1 fills vecClipLine with pieces of the line against
                // myArea. A failure throws, and the catch returns -1.
                if (line.GetClipLineByArea(1, myArea, ref vecClipLine) == -1){
                    Log4net.ErrorFormat("{0}:GetClipLineByAreaエラー", MethodInfo.GetCurrentMethod().Name);
                    throw new Exception("GetClipLineByAreaエラー");
                }

                int j;
                // Refines each piece against every edge. Codes 12 and 10 remove the piece. Code 11
                // sorts the four end points and keeps the first two and the last two as pieces,
                // each only if non-empty. Code 13 keeps the pair that starts with an end of the
                // piece. A piece passing through a vertex is split there. New pieces are appended,
                // so this loop checks them later, and i-- keeps the index on the next unchecked
                // piece.
                for (int i = 0; i < vecClipLine.Count; i++){
                    List<Geo2DPoint> vecAreaPoint = myArea.GetVertexes();
                    for (j = 0; j < vecAreaPoint.Count; j++){
                        List<Geo2DPoint> vecTmpLinePnt = new List<Geo2DPoint>();
                        iAreaFlg = vecClipLine[i].CheckRelation(new Geo2DLine(vecAreaPoint[j], vecAreaPoint[(j + 1) % vecAreaPoint.Count]));
                        if (iAreaFlg == 12 || iAreaFlg == 10){
                            vecClipLine.RemoveAt(i);
                            i--;
                            break;
                        }else if (iAreaFlg == 11){
                            vecTmpLinePnt.Add(vecAreaPoint[j]);
                            vecTmpLinePnt.Add(vecAreaPoint[(j + 1) % vecAreaPoint.Count]);
                            vecTmpLinePnt.Add(vecClipLine[i].GetStartPoint());
                            vecTmpLinePnt.Add(vecClipLine[i].GetEndPoint());
                            vecTmpLinePnt.Sort();
                            if (vecTmpLinePnt[0] != vecTmpLinePnt[1]){
                                vecClipLine.Add(new Geo2DLine(vecTmpLinePnt[0], vecTmpLinePnt[1]));
                            }
                            if (vecTmpLinePnt[2] != vecTmpLinePnt[3]){
                                vecClipLine.Add(new Geo2DLine(vecTmpLinePnt[2], vecTmpLinePnt[3]));
                            }
                            vecClipLine.RemoveAt(i);
                            i--;
                            break;
                        }else if (iAreaFlg == 13){
                            vecTmpLinePnt.Add(vecAreaPoint[j]);
                            vecTmpLinePnt.Add(vecAreaPoint[(j + 1) % vecAreaPoint.Count]);
                            vecTmpLinePnt.Add(vecClipLine[i].GetStartPoint());
                            vecTmpLinePnt.Add(vecClipLine[i].GetEndPoint());
                            vecTmpLinePnt.Sort();
                            if (vecTmpLinePnt[0] == vecClipLine[i].GetStartPoint() || vecTmpLinePnt[0] == vecClipLine[i].GetEndPoint()){
                                vecClipLine.Add(new Geo2DLine(vecTmpLinePnt[0], vecTmpLinePnt[1]));
                            }else{
                                vecClipLine.Add(new Geo2DLine(vecTmpLinePnt[2], vecTmpLinePnt[3]));
                            }    
                            vecClipLine.RemoveAt(i);
                            i--;
                            break;
                        }else if (iAreaFlg == -1){
                            Log4net.ErrorFormat("{0}:CheckRelationエラー", MethodInfo.GetCurrentMethod().Name);
                            throw new Exception("CheckRelationエラー");
                        }
                        // 線分が始点終点を通っている場合も考左する
                        iAreaFlg = vecAreaPoint[j].CheckRelation(vecClipLine[i]);
                        // A vertex lying on the piece (code 0) splits it into start→vertex and
                        // vertex→end, so no piece passes through a corner of the outline.
                        if (iAreaFlg == 0){
                            vecClipLine.Add(new Geo2DLine(vecClipLine[i].GetStartPoint(), vecAreaPoint[j]));
                            vecClipLine.Add(new Geo2DLine(vecAreaPoint[j], vecClipLine[i].GetEndPoint()));
                            vecClipLine.RemoveAt(i);
                            i--;
                            break;
                        }else if (iAreaFlg == -1){
                            Log4net.ErrorFormat("{0}:CheckRelationエラー", MethodInfo.GetCurrentMethod().Name);
                            throw new Exception("CheckRelationエラー");
                        }
                    }
                }

                // Drops each piece whose start or end point gets a code other than 1 or 2 against
                // myArea.
                for (int i = 0; i < vecClipLine.Count; i++){
                    iAreaFlg = vecClipLine[i].GetStartPoint().CheckRelation(myArea);
                    if (iAreaFlg == -1){
                        Log4net.ErrorFormat("{0}:GetStartPointエラー", MethodInfo.GetCurrentMethod().Name);
                        throw new Exception("GetStartPointエラー");
                    }
                    if (iAreaFlg != 1 && iAreaFlg != 2){
                        vecClipLine.RemoveAt(i);
                        i--;
                        continue;
                    }

                    iAreaFlg = vecClipLine[i].GetEndPoint().CheckRelation(myArea);
                    if (iAreaFlg == -1){
                        Log4net.ErrorFormat("{0}:GetEndPointエラー", MethodInfo.GetCurrentMethod().Name);
                        throw new Exception("GetEndPointエラー");
                    }
                    if (iAreaFlg != 1 && iAreaFlg != 2){
                        vecClipLine.RemoveAt(i);
                        i--;
                        continue;
                    }
                }

                // With nothing left to cut along, this instance itself is returned as the only
                // result.
                if (vecClipLine.Count == 0){
                    vecResultArea.Add(this);
                    vecPnt.Clear();
                    return 1;
                }

                // Links each remaining piece into the graph. Going round the ring, an end point
                // lying on edge k (code 0) becomes a new node inserted after vertex k; it takes
                // over vertex k's link to the old successor. An end at a vertex (code 1) uses that
                // vertex. mySearchInfo holds the node found for the piece's other end, and the two
                // nodes are linked in both directions, so the cut can be walked either way. k++
                // steps past the new node.
                for (int i = 0; i < vecClipLine.Count; i++){
                    PointInfo mySearchInfo = null;
                    for (int k = 0; k < vecPnt.Count; k++){
                        int iCmpSt = vecClipLine[i].GetStartPoint().CheckRelation(new Geo2DLine(vecPnt[k].point, vecPnt[(k + 1) % vecPnt.Count].point));
                        int iCmpEn = vecClipLine[i].GetEndPoint().CheckRelation(new Geo2DLine(vecPnt[k].point, vecPnt[(k + 1) % vecPnt.Count].point));
                        if (iCmpSt == 0 || iCmpEn == 0){
                            PointInfo myWorkPnt = new PointInfo();
                            if (iCmpSt == 0){
                                myWorkPnt.point = vecClipLine[i].GetStartPoint();
                            }else{
                                myWorkPnt.point = vecClipLine[i].GetEndPoint();
                            }
                            myWorkPnt.next.Add(vecPnt[(k + 1) % vecPnt.Count]);
                            if (mySearchInfo != null){
                                myWorkPnt.next.Add(mySearchInfo);
                            }
                            vecPnt.Insert(k + 1, myWorkPnt);
                            // After the insert, the old successor sits at k + 2; that is the link
                            // removed from vertex k and replaced by one to the new node.
                            if (!vecPnt.Contains(vecPnt[(k + 2) % vecPnt.Count])){
                                Log4net.ErrorFormat("{0}:Containsエラー", MethodInfo.GetCurrentMethod().Name);
                                throw new Exception("Containsエラー");
                            }
                            vecPnt[k].next.Remove(vecPnt[(k + 2) % vecPnt.Count]);
                            vecPnt[k].next.Add(vecPnt[k + 1]);

                            if (mySearchInfo != null){
                                mySearchInfo.next.Add(vecPnt[k + 1]);
                            }
                            mySearchInfo = vecPnt[k + 1];
                            k++;
                        }else if (iCmpSt == 1 || iCmpEn == 1){
                            if (mySearchInfo != null){
                                vecPnt[k].next.Add(mySearchInfo);
                                mySearchInfo.next.Add(vecPnt[k]);
                            }

                            mySearchInfo = vecPnt[k];
                        }

                    }
                }

                // Traces pieces until no node is left. Each trace starts at the first node and
                // follows its first link. At each later node it takes the link whose Get2LineAngle
                // from the incoming edge is the smallest non-zero value, starting from a bound of
                // 400. Every link used is removed. The trace stops at a node already visited, one
                // whose iWeight is non-zero.
                while (vecPnt.Count != 0){
                    PointInfo CurPoint = vecPnt[0];
                    List<Geo2DPoint> vecTmppnt = new List<Geo2DPoint>();
                    vecTmppnt.Add(CurPoint.point);
                    CurPoint.iWeight++;
                    PointInfo NexPoint = new PointInfo();
                    NexPoint = CurPoint;
                    CurPoint = CurPoint.next[0];
                    NexPoint.next.Remove(NexPoint.next[0]);
                    while (true){
                        if (CurPoint.iWeight != 0){
                            break;
                        }
                        vecTmppnt.Add(CurPoint.point);
                        CurPoint.iWeight++;
                        int iSelect = 0;
                        double dDest = 400;
                        Geo2DLine line2 = new Geo2DLine(CurPoint.point, NexPoint.point);
                        // A node reached with no outgoing link throws, and the call ends with -1.
                        if (CurPoint.next.Count == 0){
                            Log4net.ErrorFormat("{0}:個数なし", MethodInfo.GetCurrentMethod().Name);
                            throw new Exception("個数なし");
                        }
                        for (j = 0; j < CurPoint.next.Count; j++){
                            double line2_dest = 0;
                            line2.Get2LineAngle(new Geo2DLine(CurPoint.point, CurPoint.next[j].point), ref line2_dest);
                            if (EqualDouble(line2_dest, 0) != 0 && EqualDouble(line2_dest, dDest) < 0){
                                dDest = line2_dest;
                                iSelect = j;
                            }
                        }

                        NexPoint = CurPoint;
                        CurPoint = CurPoint.next[iSelect];
                        NexPoint.next.Remove(NexPoint.next[iSelect]);
                    }
                    // After each trace, nodes left without links are removed and the rest have
                    // iWeight reset, so the next trace starts from a node that still has links.
                    vecResultArea.Add(new Geo2DArea(vecTmppnt));
                    for (j = 0; j < vecPnt.Count; j++){
                        if (vecPnt[j].next.Count == 0){
                            vecPnt.RemoveAt(j);
                            j--;
                        }else{
                            vecPnt[j].iWeight = 0;
                        }
                    }
                }

                // Each piece is cleaned with FixArea. When this area has a non-positive sum, the
                // piece is reversed, undoing the flip made on the working copy.
                for (j = 0; j < vecResultArea.Count; j++){
                    vecResultArea[j].FixArea();
                    if (this.CheckArea() == 0){
                        vecResultArea[j].ReverseArea();
                    }
                }
                if (vecResultArea.Count == 1){
                    return 1;
                }else{
                    return 0;
                }
            }
            catch (Exception e){
                vecPnt.Clear();
                Log4net.ErrorFormat("{0}:致命的 {1}", MethodInfo.GetCurrentMethod().Name, e.ToString());
                return -1;
            }
        }
        /// <summary>
        /// Returns the stored list itself, not a copy. Edits made through it bypass FixArea and the
        /// shape checks.
        /// </summary>
        public List<Geo2DPoint> GetVertexes(){
            return m_vecVertexes;
        }
        /// <summary>
        /// Stores the given list itself as the vertex list, so the caller and the area share it.
        /// Then runs FixArea, the range check and the edge-cross check. Any failure clears the
        /// defined flag and throws. The rejected list stays stored, but GetValidity now reports
        /// false.
        /// </summary>
        public void SetVertexes(List<Geo2DPoint> vecVertexes){
            // Set first, because FixArea throws on an area that is not marked defined.
            m_bdefined = true;
            m_vecVertexes = vecVertexes;
            try{
                FixArea();
            }
            catch (Exception e){
                m_bdefined = false;
                Log4net.ErrorFormat("{0}:致命的 {1}", MethodInfo.GetCurrentMethod().Name, e.ToString());
                throw new Exception("致命的");
            }
            if (CheckCorRange() == -1){
                m_bdefined = false;
                Log4net.ErrorFormat("{0}:範囲外", MethodInfo.GetCurrentMethod().Name);
                throw new Exception("範囲外");
            }else if (CheckEdgeCross() != 0){
                m_bdefined = false;
                Log4net.ErrorFormat("{0}:形状不正", MethodInfo.GetCurrentMethod().Name);
                throw new Exception("形状不正");
            }
        }
        // 交点算出　iCoflg->0:GetClipAreaByArea用, 1:GetAreaAndArea用, 2:GetAreaOrArea用
        public int GetCrossedPoint(Geo2DArea area2, ref List<Geo2DPoint> vecKoten, ref List<List<int>> vecCinf, int iCoflg){
            // Finds where the edges of this area and area2 meet and returns the number of kept
            // crossings. vecKoten receives the points, and vecCinf one row per crossing: [side,
            // vertex index in this area, vertex index in area2]. Crossings are first grouped along
            // each area2 edge. Pieces of area2 between them are kept by probing their midpoints
            // against this area. The kept crossings are then regrouped in order along this area's
            // edges, and a mode-specific pass adjusts them. Exceptions are logged and rethrown.
            try{
                List<Geo2DPoint> vecTmpPnt1 = GetVertexes();
                List<Geo2DPoint> vecTmpPnt2 = area2.GetVertexes();
                // TmpVecKoten, TmpDis and vecCrNo run in parallel, holding a crossing point, its
                // distance along the current area2 edge, and its [this area's edge, area2 edge].
                // TmpVeCinf lists pieces of area2's boundary as pairs of ends. A positive value n
                // means crossing n - 1; zero or below means area2 vertex -value, so the crossing
                // numbers start at 1 to leave 0 for vertex 0.
                List<List<int>> TmpVeCinf = new List<List<int>>();
                List<Geo2DPoint> TmpVecKoten = new List<Geo2DPoint>();
                List<double> TmpDis = new List<double>();
                List<Geo2DPoint> vecTmpKoten = new List<Geo2DPoint>();
                List<List<int>> vecCrNo = new List<List<int>>();
                List<List<int>> TmpVec = new List<List<int>>();
                int refLoop = 0,
                    refLoopIn = 0,
                    iSwt = 0,
                    Bvc = 0,
                    i1 = 0,
                    iRefLoop = 0,
                    oidx = 0,
                    ini = 0,
                    iCommonCnt = 0,
                    discnt = 0;
                Geo2DPoint[] edg = {new Geo2DPoint(0, 0), new Geo2DPoint(0, 0)};
                Geo2DPoint vtx = new Geo2DPoint(0, 0);
                int iSweep = 0,
                    tmpSw = 0,
                    iReturn = 0,
                    i2 = 0,
                    pidx = 0;
                List<int> Ten = new List<int>();
                List<int> TenArray = new List<int>();
                List<Geo2DPoint> candKoten = new List<Geo2DPoint>();
                // 各辺の交点を調べる
                for (refLoop = 0; refLoop < vecTmpPnt2.Count; refLoop++){
                    Geo2DLine line2 = new Geo2DLine(vecTmpPnt2[refLoop], vecTmpPnt2[(refLoop + 1) % vecTmpPnt2.Count]);
                    // oidx marks where the current area2 edge's crossings begin in the parallel
                    // lists.
                    oidx = discnt;
                    for (refLoopIn = 0; refLoopIn < vecTmpPnt1.Count; refLoopIn++){
                        Geo2DLine line1 = new Geo2DLine(vecTmpPnt1[refLoopIn], vecTmpPnt1[(refLoopIn + 1) % vecTmpPnt1.Count]);
                        int liFlg = line1.GetCross(line2, ref candKoten);
                        // Mode 2 accepts a single crossing from GetCross results 0 or 1. For
                        // result 0 with two points, it accepts only one that equals an end of the
                        // area2 edge. The other modes accept results 0 and 1 with one point. Mode
                        // 1 also drops a crossing at the end of this area's edge, unless the next
                        // edge relates to the area2 edge with CheckDirRelation 10 to 13.
                        if (iCoflg == 2){
                            if (liFlg == 0 && candKoten.Count == 2){
                                if (candKoten[0] == line2.GetStartPoint() || candKoten[0] == line2.GetEndPoint()){
                                    TmpVecKoten.Add(candKoten[0]);
                                    TmpDis.Add(0);
                                    List<int> line_id = new List<int>();
                                    line_id.Add(refLoopIn);
                                    line_id.Add(refLoop);
                                    vecCrNo.Add(line_id);
                                    discnt++;
                                }else if (candKoten[1] == line2.GetStartPoint() || candKoten[1] == line2.GetEndPoint()){
                                    TmpVecKoten.Add(candKoten[1]);
                                    TmpDis.Add(0);
                                    List<int> line_id = new List<int>();
                                    line_id.Add(refLoopIn);
                                    line_id.Add(refLoop);
                                    vecCrNo.Add(line_id);
                                    discnt++;
                                }
                            }else if ((liFlg == 0 || liFlg == 1) && candKoten.Count == 1){
                                TmpVecKoten.Add(candKoten[0]);
                                TmpDis.Add(0);
                                List<int> line_id = new List<int>();
                                line_id.Add(refLoopIn);
                                line_id.Add(refLoop);
                                vecCrNo.Add(line_id);
                                discnt++;
                            }
                        }else{
                            if (liFlg == 0 || liFlg == 1){
                                if (candKoten.Count == 1){
                                    TmpVecKoten.Add(candKoten[0]);
                                    TmpDis.Add(0);
                                    List<int> line_id = new List<int>();
                                    if (iCoflg == 1 && candKoten[0] == line1.GetEndPoint()){
                                        int nexIdx = (refLoopIn + 1) % vecTmpPnt1.Count;
                                        line1.SetLine(vecTmpPnt1[nexIdx], vecTmpPnt1[(nexIdx + 1) % vecTmpPnt1.Count]);
                                        int linFlg2 = line1.CheckDirRelation(line2);
                                        if (linFlg2 != 10 && linFlg2 != 11 && linFlg2 != 12 && linFlg2 != 13){
                                            TmpVecKoten.RemoveAt(TmpVecKoten.Count - 1);
                                            continue;
                                        }
                                    }
                                    line_id.Add(refLoopIn);
                                    line_id.Add(refLoop);
                                    vecCrNo.Add(line_id);
                                    discnt++;
                                }
                            }
                        }
                    }

                    // Sorts this edge's crossings by distance from the start of the area2 edge
                    // with an exchange sort, moving the points, distances and edge pairs together.
                    if (discnt > oidx){
                        // 交点を線分の始点から近い順にソートする
                        for (refLoopIn = oidx; refLoopIn < discnt; refLoopIn++){
                            double dist = 0;
                            TmpVecKoten[refLoopIn].GetDistant(line2.GetStartPoint(), ref dist);
                            TmpDis[refLoopIn] = dist;
                        }
                        // 線分の始点に近い順に始点から線分を見てならべなおし
                        for (refLoopIn = oidx; refLoopIn < discnt - 1; refLoopIn++){
                            for (int c = refLoopIn + 1; c < discnt; c++){
                                if (EqualDouble(TmpDis[refLoopIn], TmpDis[c]) > 0){
                                    Geo2DPoint tmppnt = new Geo2DPoint();
                                    double tmpdis = 0;
                                    List<int> tmpcr = new List<int>();
                                    tmppnt = TmpVecKoten[refLoopIn];
                                    TmpVecKoten[refLoopIn] = TmpVecKoten[c];
                                    TmpVecKoten[c] = tmppnt;
                                    tmpdis = TmpDis[refLoopIn];
                                    TmpDis[refLoopIn] = TmpDis[c];
                                    TmpDis[c] = tmpdis;
                                    tmpcr = vecCrNo[c];
                                    vecCrNo[c] = vecCrNo[refLoopIn];
                                    vecCrNo[refLoopIn] = tmpcr;
                                }
                            }
                        }
                        // Builds the area2 pieces for this edge. If the first crossing is at the
                        // edge start, pieces run crossing to crossing; with only one crossing, the
                        // piece ends at the next area2 vertex. Otherwise the first piece starts at
                        // vertex refLoop. A last piece to the next vertex is added unless the
                        // final crossing equals the edge end. Two crossings inside the edge from
                        // vertex 3 to 4 give [-3, 1], [1, 2], [2, -4].
                        if (TmpDis[oidx] < Geo2DBase.GetCoordinatePrecision()){
                            List<int> tmpvec = new List<int>();
                            tmpvec.Add(oidx + 1);
                            if (discnt > oidx + 1){
                                tmpvec.Add(oidx + 2);
                            }else{
                                tmpvec.Add(-((refLoop + 1) % vecTmpPnt2.Count));
                            }
                            TmpVeCinf.Add(tmpvec);
                            refLoopIn = 1;
                        }else{
                            List<int> tmpvec = new List<int>();
                            tmpvec.Add(-refLoop);
                            tmpvec.Add(oidx + 1);
                            TmpVeCinf.Add(tmpvec);
                            refLoopIn = 0;
                        }
                        iCommonCnt++;
                        if (refLoopIn < discnt - oidx){
                            for (; refLoopIn < discnt - oidx - 1; refLoopIn++){
                                List<int> tmpvec = new List<int>();
                                tmpvec.Add(oidx + refLoopIn + 1);
                                tmpvec.Add(oidx + refLoopIn + 2);
                                TmpVeCinf.Add(tmpvec);
                                iCommonCnt++;
                            }
                            if (TmpVecKoten[discnt - 1] != line2.GetEndPoint()){
                                List<int> tmpvec = new List<int>();
                                tmpvec.Add(discnt);
                                tmpvec.Add(-((refLoop + 1) % vecTmpPnt2.Count));
                                TmpVeCinf.Add(tmpvec);
                                iCommonCnt++;
                            }
                        }
                    }
                }

                // TenArray holds a group number for each kept crossing, pairing crossings that lie
                // within twice the precision of each other; 0 means unpaired. Only mode 2 fills
                // it.
                TenArray.Clear();
                for (refLoop = 0; refLoop < iCommonCnt; refLoop++){
                    TenArray.Add(0);
                }

                // 交点で始点に近いか始点が交点に含まれているか調べる
                iReturn = 0;
                iSweep = 1;
                tmpSw = 1;
                refLoop = iSwt = 0;
                // Probes the midpoint of each area2 piece against this area. Pieces with code 0 in
                // modes 0 and 1, or code 7 in mode 2, contribute their crossing ends to
                // vecTmpKoten. The side is 1 + end in modes 0 and 1 and 2 - end in mode 2, and the
                // two edge numbers go with it.
                for (; refLoop < iCommonCnt; refLoop++){
                    refLoopIn = 0;
                    for (; refLoopIn < 2; refLoopIn++){
                        if (TmpVeCinf[refLoop][refLoopIn] <= 0){
                            edg[refLoopIn] = vecTmpPnt2[-TmpVeCinf[refLoop][refLoopIn]];
                        }else{
                            edg[refLoopIn] = TmpVecKoten[TmpVeCinf[refLoop][refLoopIn] - 1];
                        }
                    }
                    vtx.SetX((edg[0].GetX() + edg[1].GetX()) / 2);
                    vtx.SetY((edg[0].GetY() + edg[1].GetY()) / 2);
                    int rslt = vtx.CheckRelation(this);
                    if (iCoflg != 2 && rslt == 0 || iCoflg == 2 && rslt == 7){
                        refLoopIn = 0;
                        for (; refLoopIn < 2; refLoopIn++){
                            // 交点を入れていく
                            if (TmpVeCinf[refLoop][refLoopIn] > 0){
                                vecTmpKoten.Add(TmpVecKoten[TmpVeCinf[refLoop][refLoopIn] - 1]);
                                List<int> tmpvec = new List<int>();
                                if (iCoflg == 2){
                                    tmpvec.Add(2 - refLoopIn);
                                }else{
                                    tmpvec.Add(1 + refLoopIn);
                                }
                                tmpvec.Add(vecCrNo[TmpVeCinf[refLoop][refLoopIn] - 1][0]);
                                tmpvec.Add(vecCrNo[TmpVeCinf[refLoop][refLoopIn] - 1][1]);
                                TmpVec.Add(tmpvec);

                                // In mode 2, iReturn is set when a piece with code 1 or 2 follows
                                // a code 7 piece. The next crossing added is then compared with
                                // the one before it; when they lie within twice the precision,
                                // both get the same TenArray number.
                                if (iCoflg == 2 && iReturn > 0){
                                    iRefLoop = iSwt - 1;
                                    double zt = 0;
                                    vecTmpKoten[iSwt].GetDistant(vecTmpKoten[iRefLoop], ref zt);
                                    if (zt <= Geo2DBase.GetCoordinatePrecision() * 2){
                                        TenArray[iSwt] = iSweep;
                                        TenArray[iRefLoop] = iSweep++;
                                    }
                                    iReturn = 0;
                                }
                                iSwt++;
                            }
                        }
                    }else if (iCoflg == 2){
                        // tmpSw remembers the last probe code other than 1 and 2, so a run of 1/2
                        // pieces can be traced back to the code 7 piece before it.
                        if (rslt == 1 || rslt == 2){
                            if (tmpSw == 7){
                                iReturn = 1;
                            }
                        }
                    }
                    if (iCoflg == 2 && rslt != 1 && rslt != 2){
                        tmpSw = rslt;
                    }

                }

                // 始点に近くか始点が交点に含まれているか調べる
                if (iCoflg == 2){
                    // Repeats the mode 2 pairing with the state left from the first pass. Here the
                    // first kept crossing can pair with the last one through the wrap to the end
                    // of vecTmpKoten.
                    iSweep = 1;
                    refLoop = iSwt = 0;
                    for (; refLoop < iCommonCnt; refLoop++){
                        refLoopIn = 0;
                        for (; refLoopIn < 2; refLoopIn++){
                            if (TmpVeCinf[refLoop][refLoopIn] <= 0){
                                edg[refLoopIn] = vecTmpPnt2[-TmpVeCinf[refLoop][refLoopIn]];
                            }else{
                                edg[refLoopIn] = TmpVecKoten[TmpVeCinf[refLoop][refLoopIn] - 1];
                            }
                        }
                        vtx.SetX((edg[0].GetX() + edg[1].GetX()) / 2);
                        vtx.SetY((edg[0].GetY() + edg[1].GetY()) / 2);
                        int rslt = vtx.CheckRelation(this);
                        if (rslt == 7){
                            refLoopIn = 0;
                            for (; refLoopIn < 2; refLoopIn++){
                                // 交点を入れていく
                                if (TmpVeCinf[refLoop][refLoopIn] > 0){
                                    if (iReturn > 0){
                                        // 交点に始点らしき点を見つけたら一つぞべる
                                        iRefLoop = iSwt - 1;
                                        if (iRefLoop == -1){
                                            iRefLoop = vecTmpKoten.Count - 1;
                                        }
                                        double tmpdis = 0;
                                        vecTmpKoten[iSwt].GetDistant(vecTmpKoten[iRefLoop], ref tmpdis);
                                        // 小さな差異がある場合は修正できない
                                        if (tmpdis <= Geo2DBase.GetCoordinatePrecision() * 2){
                                            TenArray[iSwt] = iSweep;
                                            TenArray[iRefLoop] = iSweep++;
                                        }
                                        iReturn = 0;
                                    }
                                    iSwt++;
                                }
                            }
                        }else if (rslt == 1 || rslt == 2){
                            if (tmpSw == 7){
                                iReturn = 1;
                            }
                        }
                        if (rslt != 1 && rslt != 2){
                            tmpSw = rslt;
                        }
                    }
                }

                // 交点が交点に含まれているか調べる
                refLoop = ini = 0;
                // Regroups the kept crossings by this area's edges. For each vertex refLoop, it
                // collects the crossings on edge refLoop and stores their distances from that
                // vertex in TmpDis. Their indexes go into vecCrNo, reused as scratch and grown
                // when short. It sorts them by distance and appends them to vecKoten and vecCinf.
                // Equal distances are ordered by neighbouring area2 edge numbers, in one direction
                // for mode 2 and the other for the rest.
                for (; refLoop < vecTmpPnt1.Count; refLoop++){
                    Bvc = 0;
                    refLoopIn = 0;
                    for (; refLoopIn < iSwt; refLoopIn++){
                        if (TmpVec[refLoopIn][1] == refLoop){
                            double wdd = 0;
                            vecTmpPnt1[refLoop].GetDistant(vecTmpKoten[refLoopIn], ref wdd);
                            TmpDis[Bvc + ini] = wdd;
                            if (Bvc + ini >= vecCrNo.Count){
                                while (vecCrNo.Count != Bvc + ini + 1){
                                    List<int> line_id = new List<int>();
                                    vecCrNo.Add(line_id);
                                }
                            }
                            vecCrNo[Bvc + ini][0] = refLoopIn;
                            Bvc++;
                        }
                    }
                    // 始点から近い順にソートしなおし
                    refLoopIn = ini;
                    for (; refLoopIn < Bvc + ini - 1; refLoopIn++){
                        i1 = refLoopIn + 1;
                        for (; i1 < Bvc + ini; i1++){
                            if (EqualDouble(TmpDis[refLoopIn], TmpDis[i1]) == 0 && ((iCoflg != 2 && (TmpVec[vecCrNo[i1][0]][2] + 1) % vecTmpPnt2.Count == TmpVec[vecCrNo[refLoopIn][0]][2]) || (iCoflg == 2 && (TmpVec[vecCrNo[i1][0]][2] - 1) % vecTmpPnt2.Count == TmpVec[vecCrNo[refLoopIn][0]][2])) || EqualDouble(TmpDis[refLoopIn], TmpDis[i1]) > 0){
                                double wdd = TmpDis[refLoopIn];
                                TmpDis[refLoopIn] = TmpDis[i1];
                                TmpDis[i1] = wdd;
                                tmpSw = vecCrNo[refLoopIn][0];
                                vecCrNo[refLoopIn][0] = vecCrNo[i1][0];
                                vecCrNo[i1][0] = tmpSw;
                            }
                        }
                    }
                    refLoopIn = ini;
                    for (; refLoopIn < Bvc + ini; refLoopIn++){
                        vecKoten.Add(vecTmpKoten[vecCrNo[refLoopIn][0]]);
                        if (iCoflg == 2){
                            Ten.Add(TenArray[vecCrNo[refLoopIn][0]]);
                        }
                        List<int> tmpvec = new List<int>();
                        tmpvec.Add(TmpVec[vecCrNo[refLoopIn][0]][0]);
                        // The stored vertex of this area is the end of the crossing's edge, (edge
                        // + 1) % Count, so a crossing on edge 2 of a square is stored with vertex
                        // 3. For area2, modes 1 and 2 also store the edge end, while mode 0 stores
                        // the edge start.
                        tmpvec.Add((TmpVec[vecCrNo[refLoopIn][0]][1] + 1) % vecTmpPnt1.Count);
                        if (iCoflg > 0){
                            tmpvec.Add((TmpVec[vecCrNo[refLoopIn][0]][2] + 1) % vecTmpPnt2.Count);
                        }else{
                            tmpvec.Add(TmpVec[vecCrNo[refLoopIn][0]][2]);
                        }
                        vecCinf.Add(tmpvec);
                    }
                    ini += Bvc;
                }

                // Mode 1 removes a crossing together with its follower when both lie on the same
                // edge of this area at the same distance, compacting in place; the comparison
                // wraps from the last to the first. If the last pairs with the first, refLoop
                // overshoots iSwt and the list is shifted left to drop the first. Four crossings
                // where 1 and 2 match keep 0 and 3.
                if (iCoflg == 1){
                    refLoop = 0;
                    refLoopIn = 0;
                    for (; refLoop < iSwt; refLoop++){
                        i2 = (refLoop + 1) % iSwt;
                        if (vecCinf[refLoop][1] == vecCinf[i2][1] && EqualDouble(TmpDis[i2], TmpDis[refLoop]) == 0){
                            refLoop++;
                        }else{
                            if (refLoop != refLoopIn){
                                vecKoten[refLoopIn] = vecKoten[refLoop];
                                vecCinf[refLoopIn] = vecCinf[refLoop];
                                TmpDis[refLoopIn] = TmpDis[refLoop];
                            }
                            refLoopIn++;
                        }
                    }

                    if (refLoop > iSwt){
                        refLoopIn--;
                        for (i1 = 0; i1 < refLoopIn; i1++){
                            vecKoten[i1] = vecKoten[i1 + 1];
                            vecCinf[i1] = vecCinf[i1 + 1];
                        }
                    }
                    iSwt = refLoopIn;
                }else if (iCoflg == 2){
                    refLoop = 0;
                    for (; refLoop < iSwt - 1; refLoop++){
                        if (Ten[refLoop] != 0){
                            if (iSwt > 2){
                                if (Ten[refLoop] == Ten[refLoop + 1]){
                                    i1 = refLoop;
                                    i2 = refLoop + 1;
                                    refLoopIn = (i2 + 1) % iSwt;
                                    pidx = (i1 + iSwt - 1) % iSwt;
                                    refLoop++;
                                }else if (refLoop == 0 && Ten[refLoop] == Ten[iSwt - 1]){
                                    i1 = iSwt - 1;
                                    i2 = 0;
                                    refLoopIn = 1;
                                    pidx = iSwt - 2;
                                }
                            }else{
                                if (vecTmpPnt1[0] == vecKoten[0]){
                                    i1 = 1;
                                    i2 = 0;
                                    refLoopIn = -1;
                                }else{
                                    i1 = 0;
                                    i2 = 1;
                                    refLoopIn = -1;
                                }
                            }
                            if (refLoopIn > 0 && vecCinf[i2][1] == vecCinf[refLoopIn][1]){
                                vtx.SetX((vecKoten[i2].GetX() + vecKoten[refLoopIn].GetX()) / 2);
                                vtx.SetY((vecKoten[i2].GetY() + vecKoten[refLoopIn].GetY()) / 2);
                            }else if (refLoopIn > 0 && vecCinf[i1][1] == vecCinf[pidx][1]){
                                vtx.SetX((vecKoten[i1].GetX() + vecKoten[pidx].GetX()) / 2);
                                vtx.SetY((vecKoten[i1].GetY() + vecKoten[pidx].GetY()) / 2);
                            }else{
                                double dOne = 0;
                                if (vecCinf[i2][0] == 2){
                                    oidx = (vecCinf[i2][1] + vecTmpPnt1.Count - 1) % vecTmpPnt1.Count;
                                    vecTmpPnt1[oidx].GetDistant(vecKoten[i2], ref dOne);
                                    if (EqualDouble(dOne, 0, Geo2DBase.GetCoordinatePrecision() * 2) <= 0){
                                        oidx = (oidx + vecTmpPnt1.Count - 1) % vecTmpPnt1.Count;
                                    }
                                }else{
                                    oidx = vecCinf[i2][1];
                                    vecTmpPnt1[oidx].GetDistant(vecKoten[i2], ref dOne);
                                    if (dOne <= Geo2DBase.GetCoordinatePrecision() * 2){
                                        oidx = (oidx + 1) % vecTmpPnt1.Count;
                                    }
                                }
                                vtx.SetX((vecKoten[i2].GetX() + vecTmpPnt1[oidx].GetX()) / 2);
                                vtx.SetY((vecKoten[i2].GetY() + vecTmpPnt1[oidx].GetY()) / 2);
                            }
                            if (vtx.CheckRelation(area2) == 7){
                                if (vecCinf[i1][0] == 1){
                                    if (vecCinf[i1][1] == (vecCinf[i2][1] + vecTmpPnt1.Count - 1) % vecTmpPnt1.Count){
                                        tmpSw = vecCinf[i1][0];
                                        vecCinf[i1][0] = vecCinf[i2][0];
                                        vecCinf[i2][0] = tmpSw;
                                        tmpSw = vecCinf[i1][2];
                                        vecCinf[i1][2] = vecCinf[i2][2];
                                        vecCinf[i2][2] = tmpSw;
                                    }
                                }else{
                                    if ((vecCinf[i1][1] + vecTmpPnt1.Count - 1) % vecTmpPnt1.Count == vecCinf[i2][1]){
                                        tmpSw = vecCinf[i1][0];
                                        vecCinf[i1][0] = vecCinf[i2][0];
                                        vecCinf[i2][0] = tmpSw;
                                        tmpSw = vecCinf[i1][2];
                                        vecCinf[i1][2] = vecCinf[i2][2];
                                        vecCinf[i2][2] = tmpSw;
                                    }
                                }
                            }else{
                                if (vecCinf[i1][0] == 2){
                                    if (vecCinf[i1][1] != (vecCinf[i2][1] + 1) % vecTmpPnt1.Count){
                                        tmpSw = vecCinf[i1][0];
                                        vecCinf[i1][0] = vecCinf[i2][0];
                                        vecCinf[i2][0] = tmpSw;
                                        tmpSw = vecCinf[i1][2];
                                        vecCinf[i1][2] = vecCinf[i2][2];
                                        vecCinf[i2][2] = tmpSw;
                                    }
                                }else{
                                    if ((vecCinf[i1][1] + 1) % vecTmpPnt1.Count != vecCinf[i2][1]){
                                        tmpSw = vecCinf[i1][0];
                                        vecCinf[i1][0] = vecCinf[i2][0];
                                        vecCinf[i2][0] = tmpSw;
                                        tmpSw = vecCinf[i1][2];
                                        vecCinf[i1][2] = vecCinf[i2][2];
                                        vecCinf[i2][2] = tmpSw;
                                    }
                                }
                            }
                        }
                    }

                    // Wherever two consecutive crossings have the same side, the second is swapped
                    // with the one after it and the pair is skipped.
                    refLoop = 0;
                    for (; refLoop < iSwt - 1; refLoop++){
                        refLoopIn = refLoop + 1;
                        i1 = (refLoopIn + 1) % iSwt;
                        if (vecCinf[refLoop][0] == vecCinf[refLoopIn][0]){
                            Geo2DPoint wp2 = vecKoten[refLoopIn];
                            vecKoten[refLoopIn] = vecKoten[i1];
                            vecKoten[i1] = wp2;
                            List<int> wv2 = vecCinf[refLoopIn];
                            vecCinf[refLoopIn] = vecCinf[i1];
                            vecCinf[i1] = wv2;
                            refLoop++;
                        }
                    }
                }else{
                    // Mode 0 swaps a crossing with the next one when it has the same side as the
                    // one before it and the next lies on the same edge at the same distance.
                    refLoop = 0;
                    for (; refLoop < iSwt; refLoop++){
                        pidx = (refLoop + iSwt - 1) % iSwt;
                        if (vecCinf[refLoop][0] == vecCinf[pidx][0]){
                            refLoopIn = (refLoop + 1) % iSwt;
                            if (vecCinf[refLoop][1] == vecCinf[refLoopIn][1] && EqualDouble(TmpDis[refLoopIn], TmpDis[refLoop]) == 0){
                                Geo2DPoint wp2 = vecKoten[refLoop];
                                vecKoten[refLoop] = vecKoten[refLoopIn];
                                vecKoten[refLoopIn] = wp2;
                                List<int> wv2 = vecCinf[refLoop];
                                vecCinf[refLoop] = vecCinf[refLoopIn];
                                vecCinf[refLoopIn] = wv2;
                            }
                        }
                    }
                }

                // After the compaction passes the lists can be longer than the final count, so
                // both are trimmed to iSwt, which is returned.
                vecKoten.RemoveRange(iSwt, vecKoten.Count - iSwt);
                vecCinf.RemoveRange(iSwt, vecCinf.Count - iSwt);
                return iSwt;
            }
            catch (Exception e){
                Log4net.ErrorFormat("{0}:致命的 {1}", MethodInfo.GetCurrentMethod().Name, e.ToString());
                // Unlike the other methods this one rethrows, so each caller's own catch decides
                // the result.
                throw;
            }
        }
        // エリアの頂点の領域チェック
        private int CheckCorRange(){
            // Returns -1 as soon as any vertex fails its own CheckCorRange, and 0 otherwise; an
            // empty list gives 0.
            for (int i = 0; i < m_vecVertexes.Count; i++){
                if (m_vecVertexes[i].CheckCorRange() == -1){
                    return -1;
                }
            }
            return 0;
        }
    }
}
