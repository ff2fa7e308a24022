/*
 * Defines the integer codes that tag figures, elements and groups, the drawing, grid and snap
 * settings, and the geometric tolerances used across the DB layer, plus ElementName's text names
 * for the figure codes. All are compile-time constants, so callers in other assemblies keep the
 * values they were built with until they are rebuilt.
 */
namespace Briveto.Madori.DB
{
	/// <summary>
	///     基本定義
	/// </summary>
	public static class BaseDef
	{
		//type define of figure
		public const int FIG_ELEM = 0;
		public const int FIG_LINE = 1;
		public const int FIG_ELLIPSE = 2;
		public const int FIG_STRING = 3;
		public const int FIG_CURV = 4;
		public const int FIG_AREA = 5;
		public const int FIG_LINES = 6;
		public const int FIG_RECT = 7;
		public const int FIG_DIM = 8;
		public const int FIG_HATCH = 9;
		public const int FIG_UPPERARC = 49;
		public const int FIG_TRACK = 72;
		public const int FIG_CORNER = 73;
		public const int FIG_IMAGE = 74;
		public const int FIG_BACKIMAGE = 75;
		public const int FIG_AREAROOM = 76;
		public const int FIG_LINEARROW = 77;
		public const int FIG_LINESARROW = 78;
		public const int FIG_POINT = 100;
		public const int FIG_GROUP = 101;
		public const int FIG_GRID = 102;
		public const int FIG_POINT_D = 1001;
		public const int FIG_POINT_U = 1002;
		//type define of element
		public const int EL_LINE = FIG_LINE;
		/// <summary>
		/// The basic element kinds and EL_UPPERARC are defined from the FIG_ codes, so they always
		/// equal their figure numbers; EL_TRACK and EL_CORNER repeat 72 and 73 as literals and do
		/// not follow a change to FIG_TRACK or FIG_CORNER.
		/// </summary>
		public const int EL_ELLIPSE = FIG_ELLIPSE;
		public const int EL_STRING = FIG_STRING;
		public const int EL_CURV = FIG_CURV;
		public const int EL_AREA = FIG_AREA;
		public const int EL_LINES = FIG_LINES;
		public const int EL_RECT = FIG_RECT;
		public const int EL_DIM = FIG_DIM;
		public const int EL_ROOM = 11;
		public const int EL_SROOM = 12;
		public const int EL_FLOOR = 13;
		public const int EL_KWALL = 21;
		public const int EL_SWALL = 22;
		public const int EL_WALL = 25;
		public const int EL_DWALL = 29;
		public const int EL_POLE = 31;
		public const int EL_AREA_POLE = 32;
		public const int EL_CIRCLE_POLE = 33;
		public const int EL_SSTAIR = 41;
		public const int EL_CSTAIR = 42;
		public const int EL_UPPERLINE = 43;
		public const int EL_CORNER_BOWWINDOW = 44;
		public const int EL_LOFT = 45;
		public const int EL_ACCORDION_CURTAIN = 46;
		public const int EL_TERRACE = 47;
		public const int EL_SSTEP = 48;
		public const int EL_UPPERARC = FIG_UPPERARC;
		public const int EL_VERANDA = 51;
		public const int EL_SSTRING = 61;
		public const int EL_HOUI = 71;
		public const int EL_TRACK = 72;
		public const int EL_CORNER = 73;
		public const int EL_LANDM = 77; // I
		public const int EL_PARTS = 100;
		public const int EL_FIG = 200;
		public const int EL_DRAG = 300;
		public const int EL_LOCUS = 301;
		public const int EL_MARKPOINT = 302;
		public const int EL_IMAGE = 400;
		public const int EL_BACKIMAGE = 401;
		public const int EL_CHIRASHI = 402;
		public const int EL_CONCRETE_MARK = 403;
		/// <summary>
		/// The partition, structural and white series start at 500, 510 and 530 and add 0 for the
		/// wall, 1 for the pole, 2 for the area pole and 3 for the circle pole, the same 1-2-3
		/// order as EL_POLE to EL_CIRCLE_POLE.
		/// </summary>
		public const int EL_PARTITION_WALL = 500;
		public const int EL_PARTITION_POLE = 501;
		public const int EL_PARTITION_AREA_POLE = 502;
		public const int EL_PARTITION_CIRCLE_POLE = 503;
		public const int EL_STRUCTURAL_WALL = 510;
		public const int EL_STRUCTURAL_POLE = 511;
		public const int EL_STRUCTURAL_AREA_POLE = 512;
		public const int EL_STRUCTURAL_CIRCLE_POLE = 513;
		public const int EL_WHITE_WALL = 530;
		public const int EL_WHITE_POLE = 531;
		public const int EL_WHITE_AREA_POLE = 532;
		public const int EL_WHITE_CIRCLE_POLE = 533;
		public const int EL_HANGAR_PIPE = 520; 	// ﾊﾝｶﾞ-用配管
		public const int EL_DAT_ADDSTRING_RECTAREA1 = 521; 	// ﾊﾝｶﾞ-用文
		public const int EL_DAT_ADDSTRING_RECTAREA2 = 522;	// ﾊﾝｶﾞ-用文
		//type define of group
		public const int GRP_MADORI = 1;
		public const int GRP_PARTS = 2;
		public const int GRP_ROOM = 3;
		public const int GRP_SROOM = 4;
		public const int GRP_VERANDA = 5;
		/// <summary>
		/// GRP_RECT_POLE through GRP_TERRACE, and GRP_LANDM, reuse the numbers of the matching
		/// element codes (31 to 33, 41 to 47 and 77), whereas GRP_MADORI to GRP_VERANDA are
		/// numbered separately from 1.
		/// </summary>
		public const int GRP_RECT_POLE = 31;
		public const int GRP_AREA_POLE = 32;
		public const int GRP_CIRCLE_POLE = 33;
		public const int GRP_SSTAIR = 41;
		public const int GRP_CSTAIR = 42;
		public const int GRP_UPPERLINE = 43;
		public const int GRP_CORNER_BOWWINDOW = 44;
		public const int GRP_LOFT = 45;
		public const int GRP_ACCORDION_CURTAIN = 46;
		public const int GRP_TERRACE = 47;
		public const int GRP_LANDM = 77; // I
		public const int GRP_USER = 100;
		public const int INS_STRING = 10;
		public const int INS_NORM = 0;
		public const int DB_ELEM = 0;
		public const int DB_GRID = 1;
		public const int DB_DRAG = 2;
		public const int THICK_GRID = 1;
		public const int LINE_NORMAL = 0;
		public const int LINE_DASH = 1;
		public const int LINE_DASH2 = 2;
		public const int LINW_WIDTH1 = 1;
		public const int LINW_WIDTH2 = 2;
		public const int LINW_WIDTH3 = 3;
		public const int LINW_WIDTH4 = 4;
		public const double CORNER_ANGLE = 20;
		// ｸﾞﾘｯﾄﾞ種別
		public const int GRID_TYPE_NONE = 0; // ﾏｸﾞﾈｯﾄなし
		public const int GRID_TYPE_KEN = 1; // ｸﾞﾘｯﾄﾞ:間
		public const int GRID_TYPE_SHAKU = 2; // ｸﾞﾘｯﾄﾞ:尺
		// ｽﾅｯﾌﾟ種別
		public const int SNAP_TYPE_FREE = 0; // ｽﾅｯﾌﾟなし
		/// <summary>
		/// The snap codes are identifiers, not sizes in order: 12 shaku is 4, above the 8-shaku
		/// half-ken step at 3, and half ken is -1.
		/// </summary>
		public const int SNAP_TYPE_12SHAKU = 4; // ｽﾅｯﾌﾟ:12尺
		public const int SNAP_TYPE_HALF8_SHAKU = 3; // ｽﾅｯﾌﾟ:8尺(半間)
		public const int SNAP_TYPE_HALF_SHAKU = 2; // ｽﾅｯﾌﾟ:半尺
		public const int SNAP_TYPE_SHAKU = 1; // ｽﾅｯﾌﾟ:尺
		public const int SNAP_TYPE_HALF_KEN = -1; // ｽﾅｯﾌﾟ:半間
		public const double DIST = 3.0; // ヒット判定距離
		public const double GOSA = 0.01;
		/// <summary>
		/// π rounded to eleven decimals, about 2.1E-13 above Math.PI, so results using it can
		/// differ slightly from ones using Math.PI.
		/// </summary>
		public const double BASE_PAI = 3.14159265359;
		/// <summary>
		/// The tolerances grow tenfold from BSGEO_EPS to BSGEO_EPS4; BSGEO_EPS5 is the smallest of
		/// all despite its number.
		/// </summary>
		public const double BSGEO_EPS = 0.00001; // 10^-5
		public const double BSGEO_EPS0 = 0.0001; // 10^-4
		public const double BSGEO_EPS1 = 0.001; // 10^-3
		public const double BSGEO_EPS2 = 0.01; // 10^-2
		public const double BSGEO_EPS3 = 0.1; // 10^-1
		public const double BSGEO_EPS4 = 1.0; // 10^-0
		public const double BSGEO_EPS5 = 0.0000001; // 10^-7

		public const int AREA_MAX_POINT = 1000;

		/// <summary>
		/// The machine epsilon of an IEEE 754 double, the gap between 1.0 and the next larger
		/// double.
		/// </summary>
		public const double BASE_LMT_MEPS = 2.220446049250313E-16;
		/// <summary>
		/// Written as a float literal, so the stored double is the exact value of the
		/// single-precision epsilon, not these decimal digits.
		/// </summary>
		public const double FLT_EPSILON = 1.192092896E-07F;
		/// <summary>
		/// Its square, 2.5E+307, is still below the double maximum of about 1.8E+308.
		/// </summary>
		public const double MAX_VALUE = 5E+153;
		public const double SHAPE_MIN = 100.0;
		/// <summary>
		/// Each Eon flag is the Son flag of the same position shifted left by 8, so one int carries
		/// both sets: SonStart | EonEnd is 0x0802, and the masks 0x00FF and 0xFF00 split it again.
		/// </summary>
		public const int SonLeft = 0x0001;   // ビットフィールド：左
		public const int SonStart = 0x0002;   // ビットフィールド：始点
		public const int SonMid = 0x0004;   // ビットフィールド：中点
		public const int SonEnd = 0x0008;   // ビットフィールド：終点
		public const int SonRight = 0x0010;   // ビットフィールド：右
		public const int EonLeft = 0x0100;   // ビットフィールド：左
		public const int EonStart = 0x0200;   // ビットフィールド：始点
		public const int EonMid = 0x0400;   // ビットフィールド：中点
		public const int EonEnd = 0x0800;   // ビットフィールド：終点
		public const int EonRight = 0x1000;   // ビットフィールド：右
	}

	/// <summary>
	///     要素IDのスタティック要素
	/// </summary>
	public static class ElementName
	{
		/// <summary>
		/// The strings match the FIG_ codes of the same suffix, such as NAME_UPPERARC for
		/// FIG_UPPERARC, which BaseUpperArc assigns together as ElemName and DataKind.
		/// </summary>
		public const string NAME_ELEM = "ELEM";
		public const string NAME_LINE = "LINE";
		public const string NAME_ELLIPSE = "ELLIPSE";
		public const string NAME_STRING = "STRING";
		public const string NAME_CURV = "CURV";
		public const string NAME_AREA = "AREA";
		public const string NAME_LINES = "LINES";
		public const string NAME_RECT = "RECT";
		public const string NAME_DIM = "DIM";
		public const string NAME_HATCH = "HATCH";
		public const string NAME_TRACK = "TRACK";
		public const string NAME_CORNER = "CORNER";
		public const string NAME_POINT = "POINT";
		public const string NAME_POINT_D = "POINT(D)";
		public const string NAME_POINT_U = "POINT(U)";
		public const string NAME_GROUP = "GROUP";
		public const string NAME_UPPERARC = "UPPERARC";
		public const string NAME_GRID = "GRID";
		public const string NAME_IMAGE = "IMAGE";
		public const string NAME_BACKIMAGE = "BACKIMAGE";
		public const string NAME_AREAROOM = "AREAROOM";
		public const string NAME_LINEARROW = "LINEARROW";
		public const string NAME_LINESARROW = "LINESARROW";
	}
}
