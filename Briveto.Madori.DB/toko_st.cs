/*
 * Builds a fixed table of number pairs, grouped in rows, with a count per row of how many pairs
 * are valid. The field initialisers allocate both arrays, and the constructor then fills rows 0 to
 * 15 with constant pairs. Every other slot keeps its default zero. Anyone reading row k has to
 * pair num[k] with area[k, j, *] and stop at j = num[k] - 1, because an unused slot looks the same
 * as a real pair of zeros. Nothing is shared between instances, and each new object carries its
 * own copy of the table.
 */
namespace Briveto.Madori.DB {
    /// <summary>
    /// Both fields are public and writable, so a caller can change values after construction; the
    /// change affects only that instance.
    /// </summary>
    public class toko_st {
        /// <summary>
        /// Count of valid pairs per row, indexed by row. Rows the constructor never sets stay 0, so
        /// a loop bounded by num[k] does nothing for them.
        /// </summary>
        public int[] num = new int[BaseMath.TOKOCNT] ;
        /// <summary>
        /// Indexed as [row, point, component], where components 0 and 1 of a point form one pair.
        /// The middle dimension caps each row at 20 points, and the largest count written below is
        /// 16, in row 1. A row with more than 20 points would throw IndexOutOfRangeException.
        /// Across the constant data, component 0 lies between 0 and 720 and component 1 between 0
        /// and 360.
        /// </summary>
        public double[,,] area = new double[BaseMath.TOKOCNT,20,2] ;	
        /// <summary>
        /// Rows 0 through 15 are written directly by index, so BaseMath.TOKOCNT must be at least 16
        /// or construction throws IndexOutOfRangeException. If TOKOCNT is larger, the extra rows
        /// keep num 0 and all-zero pairs.
        /// </summary>
        public toko_st() {
            // Each block sets the count first and then writes exactly that many pairs from point 0
            // upward; keeping the two in step is what makes num[k] a correct bound. Here 15 pairs
            // are written, at indices 0 to 14.
            num[0] = 15;
            area[0,0,0] = 236;	area[0,0,1] = 0;	
            area[0,1,0] = 144;	area[0,1,1] = 19;	
            area[0,2,0] = 85;	area[0,2,1] = 55;	
            area[0,3,0] = 55;	area[0,3,1] = 87;	
            area[0,4,0] = 21;	area[0,4,1] = 134;	
            area[0,5,0] = 0;	area[0,5,1] = 190;	
            area[0,6,0] = 13;	area[0,6,1] = 221;	
            area[0,7,0] = 33;	area[0,7,1] = 247;	
            area[0,8,0] = 73;	area[0,8,1] = 262;	
            area[0,9,0] = 105;	area[0,9,1] = 266;	
            area[0,10,0] = 141;	area[0,10,1] = 282;	
            area[0,11,0] = 181;	area[0,11,1] = 307;	
            area[0,12,0] = 227;	area[0,12,1] = 325;	
            area[0,13,0] = 279;	area[0,13,1] = 341;	
            area[0,14,0] = 297;	area[0,14,1] = 360;	
            // Row 1 holds 16 pairs, the most of any row. Its component 1 runs from 0 at point 0 to
            // 360 at point 15.
            num[1] = 16;
            area[1,0,0] = 347;	area[1,0,1] = 0;	
            area[1,1,0] = 258;	area[1,1,1] = 28;	
            area[1,2,0] = 179;	area[1,2,1] = 39;	
            area[1,3,0] = 157;	area[1,3,1] = 47;	
            area[1,4,0] = 103;	area[1,4,1] = 80;	
            area[1,5,0] = 52;	area[1,5,1] = 130;	
            area[1,6,0] = 31;	area[1,6,1] = 180;	
            area[1,7,0] = 30;	area[1,7,1] = 198;	
            area[1,8,0] = 44;	area[1,8,1] = 219;	
            area[1,9,0] = 83;	area[1,9,1] = 235;	
            area[1,10,0] = 122;	area[1,10,1] = 237;	
            area[1,11,0] = 186;	area[1,11,1] = 260;	
            area[1,12,0] = 228;	area[1,12,1] = 294;	
            area[1,13,0] = 290;	area[1,13,1] = 310;	
            area[1,14,0] = 338;	area[1,14,1] = 342;	
            area[1,15,0] = 394;	area[1,15,1] = 360;	
            // Row 2 ends with component 0 at 0 and component 1 at 142 rather than at 360. Rows do
            // not share one end value, so code walking a row cannot assume the last pair reaches
            // 360.
            num[2] = 5;
            area[2,0,0] = 110;	area[2,0,1] = 0;	
            area[2,1,0] = 63;	area[2,1,1] = 27;	
            area[2,2,0] = 23;	area[2,2,1] = 77;	
            area[2,3,0] = 0;	area[2,3,1] = 113;	
            area[2,4,0] = 0;	area[2,4,1] = 142;	
            num[3] = 7;
            area[3,0,0] = 0;	area[3,0,1] = 249;	
            area[3,1,0] = 26;	area[3,1,1] = 287;	
            area[3,2,0] = 57;	area[3,2,1] = 303;	
            area[3,3,0] = 103;	area[3,3,1] = 309;	
            area[3,4,0] = 148;	area[3,4,1] = 333;	
            area[3,5,0] = 204;	area[3,5,1] = 351;	
            area[3,6,0] = 214;	area[3,6,1] = 360;	
            num[4] = 3;
            area[4,0,0] = 51;	area[4,0,1] = 0;	
            area[4,1,0] = 15;	area[4,1,1] = 28;	
            area[4,2,0] = 0;	area[4,2,1] = 74;	
            // Row 5 is one of the two shortest rows, with the pairs (6, 0) and (0, 21). area[5, 2,
            // *] through area[5, 19, *] stay 0.0 and are excluded only by honouring num[5].
            num[5] = 2;
            area[5,0,0] = 6;	area[5,0,1] = 0;	
            area[5,1,0] = 0;	area[5,1,1] = 21;	
            num[6] = 4;
            area[6,0,0] = 0;	area[6,0,1] = 301;	
            area[6,1,0] = 35;	area[6,1,1] = 334;	
            area[6,2,0] = 82;	area[6,2,1] = 345;	
            area[6,3,0] = 102;	area[6,3,1] = 358;	
            num[7] = 2;
            area[7,0,0] = 0;	area[7,0,1] = 343;	
            area[7,1,0] = 22;	area[7,1,1] = 360;	
            // Rows 8 to 13 each start with component 1 at 0, and the component 0 of that first
            // pair grows from row to row: 422, 483, 533, 585, 648, 690.
            num[8] = 12;
            area[8,0,0] = 422;	area[8,0,1] = 0;	
            area[8,1,0] = 291;	area[8,1,1] = 60;	
            area[8,2,0] = 186;	area[8,2,1] = 77;	
            area[8,3,0] = 122;	area[8,3,1] = 111;	
            area[8,4,0] = 84;	area[8,4,1] = 143;	
            area[8,5,0] = 66;	area[8,5,1] = 181;	
            area[8,6,0] = 82;	area[8,6,1] = 204;	
            area[8,7,0] = 144;	area[8,7,1] = 208;	
            area[8,8,0] = 224;	area[8,8,1] = 243;	
            area[8,9,0] = 279;	area[8,9,1] = 278;	
            area[8,10,0] = 378;	area[8,10,1] = 306;	
            area[8,11,0] = 465;	area[8,11,1] = 360;	
            num[9] = 14;
            area[9,0,0] = 483;	area[9,0,1] = 0;	
            area[9,1,0] = 367;	area[9,1,1] = 66;	
            area[9,2,0] = 306;	area[9,2,1] = 90;	
            area[9,3,0] = 213;	area[9,3,1] = 107;	
            area[9,4,0] = 148;	area[9,4,1] = 132;	
            area[9,5,0] = 124;	area[9,5,1] = 161;	
            area[9,6,0] = 130;	area[9,6,1] = 177;	
            area[9,7,0] = 163;	area[9,7,1] = 189;	
            area[9,8,0] = 238;	area[9,8,1] = 196;	
            area[9,9,0] = 295;	area[9,9,1] = 235;	
            area[9,10,0] = 361;	area[9,10,1] = 260;	
            area[9,11,0] = 436;	area[9,11,1] = 283;	
            area[9,12,0] = 478;	area[9,12,1] = 331;	
            area[9,13,0] = 561;	area[9,13,1] = 360;	
            num[10] = 13;
            area[10,0,0] = 533;	area[10,0,1] = 0;	
            area[10,1,0] = 416;	area[10,1,1] = 87;	
            area[10,2,0] = 338;	area[10,2,1] = 121;	
            area[10,3,0] = 258;	area[10,3,1] = 136;	
            area[10,4,0] = 216;	area[10,4,1] = 153;	
            area[10,5,0] = 225;	area[10,5,1] = 172;	
            area[10,6,0] = 279;	area[10,6,1] = 172;	
            area[10,7,0] = 357;	area[10,7,1] = 220;	
            area[10,8,0] = 426;	area[10,8,1] = 232;	
            area[10,9,0] = 489;	area[10,9,1] = 275;	
            area[10,10,0] = 549;	area[10,10,1] = 310;	
            area[10,11,0] = 601;	area[10,11,1] = 320;	
            area[10,12,0] = 638;	area[10,12,1] = 360;	
            num[11] = 14;
            area[11,0,0] = 585;	area[11,0,1] = 0;	
            area[11,1,0] = 510;	area[11,1,1] = 74;	
            area[11,2,0] = 450;	area[11,2,1] = 108;	
            area[11,3,0] = 399;	area[11,3,1] = 133;	
            area[11,4,0] = 351;	area[11,4,1] = 155;	
            area[11,5,0] = 349;	area[11,5,1] = 171;	
            area[11,6,0] = 359;	area[11,6,1] = 192;	
            area[11,7,0] = 394;	area[11,7,1] = 202;	
            // Component 1 does not always increase within a row: point 7 here has 202 and point 8
            // has 201. A search over a row cannot rely on sorted order.
            area[11,8,0] = 450;	area[11,8,1] = 201;	
            area[11,9,0] = 512;	area[11,9,1] = 235;	
            area[11,10,0] = 568;	area[11,10,1] = 280;	
            area[11,11,0] = 616;	area[11,11,1] = 288;	
            area[11,12,0] = 648;	area[11,12,1] = 307;	
            area[11,13,0] = 691;	area[11,13,1] = 360;	
            num[12] = 14;
            area[12,0,0] = 648;	area[12,0,1] = 0;	
            area[12,1,0] = 586;	area[12,1,1] = 65;	
            area[12,2,0] = 536;	area[12,2,1] = 111;	
            area[12,3,0] = 490;	area[12,3,1] = 135;	
            area[12,4,0] = 449;	area[12,4,1] = 147;	
            area[12,5,0] = 438;	area[12,5,1] = 171;	
            area[12,6,0] = 452;	area[12,6,1] = 177;	
            area[12,7,0] = 493;	area[12,7,1] = 172;	
            area[12,8,0] = 547;	area[12,8,1] = 205;	
            area[12,9,0] = 591;	area[12,9,1] = 251;	
            area[12,10,0] = 621;	area[12,10,1] = 255;	
            area[12,11,0] = 651;	area[12,11,1] = 261;	
            area[12,12,0] = 693;	area[12,12,1] = 287;	
            area[12,13,0] = 720;	area[12,13,1] = 313;	
            num[13] = 13;
            area[13,0,0] = 690;	area[13,0,1] = 0;	
            area[13,1,0] = 658;	area[13,1,1] = 54;	
            area[13,2,0] = 618;	area[13,2,1] = 105;	
            area[13,3,0] = 572;	area[13,3,1] = 135;	
            area[13,4,0] = 538;	area[13,4,1] = 152;	
            area[13,5,0] = 534;	area[13,5,1] = 159;	
            area[13,6,0] = 544;	area[13,6,1] = 177;	
            area[13,7,0] = 564;	area[13,7,1] = 189;	
            area[13,8,0] = 592;	area[13,8,1] = 193;	
            area[13,9,0] = 620;	area[13,9,1] = 220;	
            area[13,10,0] = 671;	area[13,10,1] = 226;	
            area[13,11,0] = 708;	area[13,11,1] = 246;	
            area[13,12,0] = 720;	area[13,12,1] = 265;	
            // Rows 14 and 15 start with component 0 at 720 instead of component 1 at 0. Row 14
            // also repeats component 1 = 187 for points 6 to 8, so equal neighbours occur.
            num[14] = 10;
            area[14,0,0] = 720;	area[14,0,1] = 38;	
            area[14,1,0] = 683;	area[14,1,1] = 78;	
            area[14,2,0] = 644;	area[14,2,1] = 132;	
            area[14,3,0] = 612;	area[14,3,1] = 147;	
            area[14,4,0] = 602;	area[14,4,1] = 159;	
            area[14,5,0] = 613;	area[14,5,1] = 179;	
            area[14,6,0] = 635;	area[14,6,1] = 187;	
            area[14,7,0] = 661;	area[14,7,1] = 187;	
            area[14,8,0] = 697;	area[14,8,1] = 187;	
            area[14,9,0] = 720;	area[14,9,1] = 208;	
            num[15] = 8;
            area[15,0,0] = 720;	area[15,0,1] = 96;	
            area[15,1,0] = 686;	area[15,1,1] = 124;	
            area[15,2,0] = 665;	area[15,2,1] = 147;	
            area[15,3,0] = 662;	area[15,3,1] = 159;	
            area[15,4,0] = 673;	area[15,4,1] = 165;	
            area[15,5,0] = 691;	area[15,5,1] = 164;	
            area[15,6,0] = 699;	area[15,6,1] = 161;	
            // This is the final pair written. Row 15 ends with component 0 at 720, the same as its
            // first pair, while component 1 goes from 96 to 165.
            area[15,7,0] = 720;	area[15,7,1] = 165;	
        }
    }
}
