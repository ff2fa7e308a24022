namespace Briveto.Madori.Common
{
    /// <summary>
    /// Positions of the values in a command's XML attribute list. Several positions are shared, so
    /// what a position means depends on the kind of command.
    /// </summary>
    public static class CommandIndex
    {
        //----------------------------------------
        //コマンド属性値のXmlAttributeのインデックス番号の定義
        public const int KIND = 0;      //種別
        public const int ROW = 1;       //行番号
        public const int COL = 2;       //列番号 
        public const int PALETTE = 3;       //連番
        public const int SPACE_NO = 4;       //スペース番号

        /// <summary>
        /// A separator row stores its number at the same position as SPACE_NO, and positions 5 to 7
        /// mean height, text and font size only for separator rows.
        /// </summary>
        public const int SEPARATOR_NO = SPACE_NO;        //仕切り番号 -> SPACE_NOと共通
        public const int SEPARATOR_H = 5;       //仕切り高さ
        public const int SEPARATOR_STR = 6;       //仕切り文字列
        public const int SEPARATOR_FONTSIZE = 7;       //仕切り文字サイズ

        /// <summary>
        /// For a normal command, position 4 is the name, which is the same position as SPACE_NO.
        /// </summary>
        public const int NAME = 4;       //名称
        public const int IMAGE = 5;       //Image
        public const int SYMBOL = 6;       //Symbol
        /// <summary>
        /// FUNCNAME shares position 6 with SYMBOL, so a command uses this position for one or the
        /// other.
        /// </summary>
        public const int FUNCNAME = 6;       //ファンクション名
        public const int LOGIC_TYPE = 7;       //ロジックタイプ
        public const int DAT_ASPECT = 8;       //データ比率
        public const int WALL = 9;       //壁ロックフラグ
        public const int REPEAT = 10;       //繰り返しフラグ
        public const int FONT_NAME = 11;       //フォント名称
        public const int COLOR_NAME = 12;       //カラー名称
        public const int COLOR_KEY = 13;       //カラーKEY
        public const int LINE_COLOR = 14;       //ライン色
        public const int LINE_BOLD = 15;       //ライン太さ
        public const int TXT = 16;       //文字内容
        public const int TXT_BACKPARENT = 17;       //文字背景透明
        public const int TXT_ASPECT = 18;       //文字比率

        /// <summary>
        /// PITCH_LINE_TYPE shares position 18 with TXT_ASPECT.
        /// </summary>
        public const int PITCH_LINE_TYPE = 18;                //ラインピッチタイプ

        public const int PITCH_VAL_KEY = 19;                //ラインピッチ値キー
        public const string PITCH_VAL_KEY_WORK = "デフォルトピッチ幅";    //ラインピッチ値キー「デフォルトピッチ幅」

        /// <summary>
        /// ELEMENT_NAME and STATUS both use position 21.
        /// </summary>
        public const int ELEMENT_NAME = 21;       //要素名
        public const int HELP_NAEM = 20;       //ヘルプ名
        public const int STATUS = 21;       //ステータス名
        public const int TRANSPARENT = 22;       //背景色透過名

        public const int WALLBIG = 23;       //壁薄さロック時の個別の処理

        /// <summary>
        /// count is 22, which is less than the highest position used (WALLBIG is 23), so it cannot
        /// serve as a bound for those positions.
        /// </summary>
        public const int count = 22;       //項目数
    }

    /// <summary>
    /// CommandTypeの定義列挙型
    /// (コマンドメニュー項目に連動して定義された列挙型のため、コマンドメニュー項目の追加・変更＝当ファイルの変更の可能性ありと判断)
    /// </summary>
    public enum CommandType
    {
        /// <summary>
        /// The entries before MainPaletteZoomIn take implicit values 0 to 12, so adding an entry in
        /// that range moves nothing only if it leaves ZoomIn's value at 13.
        /// </summary>
        None,

        Move,               // 移動

        DragVertex,         // 頂点変更

        DragSide,           // 辺変更

        Trap,               // トラップ

        /*
         * コマンドメニュー「その他」
         */
        DatLoad,            // 読込

        DragRotateAngle,    // 回転（矢印形状な為）
        RotateAngle,        // 回転ハンドル付き
        Paste,              // コピーにて貼り付け
        Paste2,             // コピーにて貼り付け用2

        /*
         * コマンドメニュー「ファンクション」
         */
        ClipAreaImageSave,  // クリップ範囲指定静止画の保存

        /*
         * コマンドメニュー「図面ファンクション」
         */
        EditString,         // 名称編集

        /*
         * コマンドメニュー「ライン」
         */
        LinesAddString,     // 折れ線文字追加

        /*
         * メインパレット用 ★連続指定不可★
         */
        MainPaletteZoomIn = 13,          // ズームイン
        MainPaletteZoomOut = 14,         // ズームアウト
        MainPaletteFillColorChange = 15,         // 塗りつぶし色変更

        MainPaletteDimension = 16,    // 寸法線
        MainPaletteLand = 17,
        MainPalettePalm = 18,

        /*
         * コマンドメニュー「ライン」
         * ラインパレット用 ★連続指定可★
         */
        LinePaletteLine = 19,               // ライン
        LinePaletteArea = 20,               // エリア
        LinePaletteLines = 21,               // 連続ライン
        LinePaletteCircle = 22,               // 円
        LinePaletteArc = 23,               // 弧
        LinePaletteRectArea = 24,               // 四角エリア
        LinePaletteTrack = 25,               // トラック
        LinePaletteCorner = 26,               // コーナー

        /*
         * コマンドメニュー「壁」
         * 部屋パレット用 ★連続指定可★
         */
        RoomPaletteWallRect = 27,               // 壁四角
        RoomPaletteWallArea = 28,               // 壁エリア
        RoomPaletteWallLine = 29,               // 壁ライン
        RoomPaletteWallLines = 30,               // 壁連続ライン
        RoomPaletteWallArc = 31,               // 壁円弧
        RoomPaletteRectCloset1 = 32,               // クロセットタイプ１
        RoomPaletteRectCloset2 = 33,               // クロセットタイプ２
        RoomPaletteRectCloset3 = 34,               // クロセットタイプ３
        RoomPaletteRectCloset4 = 35,               // 屋根裏収納
        RoomPaletteRectRoom = 36,       // 部屋 
        RoomPaletteRectFloor = 37,       // 間仕切り
        RoomPaletteRectPS = 38,       // PS
        RoomPaletteRectMB = 39,       // MB
        RoomPaletteAreaCloset1 = 40,       // クロセットタイプ１
        RoomPaletteAreaCloset2 = 41,       // クロセットタイプ２
        RoomPaletteAreaCloset3 = 42,       // クロセットタイプ３
        RoomPaletteAreaCloset4 = 43,       // 屋根裏収納
        RoomPaletteAreaRoom = 44,       // 部屋
        RoomPaletteAreaFloor = 45,       // 間仕切り
        RoomPaletteAreaPS = 46,       // PS
        RoomPaletteAreaMB = 47,       // MB
        RoomPaletteHangingWall = 48,               // 戸袋
        RoomPaletteWallCut = 49,               // 壁切欠き
        RoomPaletteRoomTransform = 50,               // 床組方向変更
        RoomPaletteWallBond = 51,               // 壁つなぎ

        /*
         * コマンドメニュー「壁」
         * 部屋パレット用角柱用 ★連続指定不可★
         */
        RoomPaletteSquarePole = 52,     //角柱
        RoomPaletteCylinder = 53,     //円柱

        /*
         * コマンドメニュー「部屋」
         * 部屋パレット用角柱用 ★連続指定不可★
         */
        RoomPalettePrism = 54,            //三角柱
        /*
         * パターン指定用 ★連続指定不可★
         */
        RoomPaletteRectHatching = 55,      // パターン指定（四角）
        RoomPaletteAreaHatching = 56,      // パターン指定（エリア）

        /*
         * コマンドメニュー「シンボル」
         * 階段パレット用 ★連続指定不可★
         */
        StairsPaletteUnDownSymbol1 = 57,      //上段・下段
        StairsPaletteUnDownSymbol2 = 58,

        /*
         * コマンドメニュー「シンボル」
         * インサイドパレット用 ★連続指定可★
         */
        SymbolInSidePaletteLoft1 = 59,                              // Loft
        SymbolInSidePaletteLoft2 = 60,                              // 切欠

        /*
         * コマンドメニュー「ドア」
         * ドアパレット用 ★連続指定不可★ &★連続指定可★
         */
        DoorPaletteDoor3 = 61,

        /*
         * コマンドメニュー「縁側」
         * 縁側パレット用 ★連続指定不可★
         */
        VerandaPaletteTerrace = 62,   //テラス
        VerandaPaletteBalcony = 63,   //ベランダ

        /*
         * コマンドメニュー「定型文書き込み」
         * 定型文書き込みパレット用 ★連続指定不可★
        */
        FixdFontPaletteFixdFont = 64,

        /*
         * コマンドメニュー「フリー文字」
         * フリ―文字パレット用 ★連続指定不可★
         */
        FreeFontPalette = 65,

        /*
         * コマンドメニュー「部品登録」
         * 部品登録用 ★連続指定不可★
         */
        PartsRegist = 66,

        /*
         * The names the commands use. Each command whose palette entry is listed above takes its
         * value; the others take values of their own.
         */
        COM_NON = None,
        COMMAND_TYPE_DAT = DatLoad,
        END_EDIT_STRING = EditString,
        COM_LIST = LinesAddString,
        ID_ADD_MAG_IN = MainPaletteZoomIn,
        ID_ADD_MAG_OUT = MainPaletteZoomOut,
        BaseCommandDimension = MainPaletteDimension,
        直線矢印 = LinePaletteLine,                  // BaseCommandLine
        Revolve = LinePaletteArea,                  // BaseCommandArea
        折れ線値 = LinePaletteLines,                 // BaseCommandLines
        DrawEllipse = LinePaletteCircle,
        ARC = LinePaletteArc,
        コマンドタイプ四角形領域指示 = LinePaletteRectArea,
        コマンドタイプ平行四辺形領域指示 = LinePaletteTrack,
        角丸四角 = LinePaletteCorner,
        Wall_Rect = RoomPaletteWallRect,
        壁ポリゴン = RoomPaletteWallArea,
        WALL_LINE = RoomPaletteWallLine,
        WALL_LINES = RoomPaletteWallLines,
        CommandWallArc = RoomPaletteWallArc,
        E_HANGING_WALL = RoomPaletteHangingWall,
        WALL_CUT = RoomPaletteWallCut,
        ROOMTRANSFORM = RoomPaletteRoomTransform,
        WallBond = RoomPaletteWallBond,
        SQUAREPOLE = RoomPaletteSquarePole,
        CYLINDER = RoomPaletteCylinder,
        PRISM = RoomPalettePrism,
        RECTHATCHING = RoomPaletteRectHatching,
        E_AREA_HATHING = RoomPaletteAreaHatching,
        UpDown_Symbol1 = StairsPaletteUnDownSymbol1,
        STAIR_UPDOWN_SPIRAL_KORO = StairsPaletteUnDownSymbol2,
        AREA_LOFT1 = SymbolInSidePaletteLoft1,
        AREA_LOFT2 = SymbolInSidePaletteLoft2,
        DOOR3 = DoorPaletteDoor3,
        CommandTypeEtcElementPolygonString = VerandaPaletteTerrace,  // テラス
        ID_WALLRECT_PS = RoomPaletteRectPS,
        ID_WALLRECT_MB = RoomPaletteRectMB,

        /*
         * 部屋・収納・床の種類（BaseCommandWallRect / BaseCommandWallArea の作成モード）
         * The storage kinds 1 to 4 are labelled 押入, 物入 (or 収納), ＣＬ (or クローゼット) and
         * nothing.
         */
        Room_Rect = RoomPaletteRectRoom,
        Room_StorageA1 = RoomPaletteRectCloset1,
        Room_StorageB1 = RoomPaletteRectCloset2,
        Room_StorageA2 = RoomPaletteRectCloset3,
        Room_StorageB2 = RoomPaletteRectCloset4,
        Room_FloorImage_Rect = RoomPaletteRectFloor,
        建物面ポリゴン作成 = RoomPaletteAreaRoom,
        収納面ポリゴン作成1 = RoomPaletteAreaCloset1,
        収納面ポリゴン作成2 = RoomPaletteAreaCloset2,
        収納面ポリゴン作成3 = RoomPaletteAreaCloset3,
        収納面ポリゴン作成4 = RoomPaletteAreaCloset4,
        床面ポリゴン作成 = RoomPaletteAreaFloor,
        // パレットのコマンド名 BaseCommandWallRect1..5 / BaseCommandWallArea1..5 の番号順
        BaseCommandWallRect = Room_Rect,
        BaseCommandWallRect2 = Room_StorageA1,
        BaseCommandWallRect3 = Room_StorageB1,
        BaseCommandWallRect4 = Room_StorageA2,
        BaseCommandWallRect5 = Room_StorageB2,
        BaseCommandWallArea = 建物面ポリゴン作成,
        BaseCommandWallArea2 = 収納面ポリゴン作成1,
        BaseCommandWallArea3 = 収納面ポリゴン作成2,
        BaseCommandWallArea4 = 収納面ポリゴン作成3,
        BaseCommandWallArea5 = 収納面ポリゴン作成4,

        CMD_EDIT = 67,              // 要素の結合・交差結合・自動トレース
        Join = 68,                  // 要素の結合2
        COMMEND_TYPE2 = 69,         // 直線矢印・両矢印
        BaseCommandLinesArrow = 70, // 連続線矢印
        ARC_EXPLODE = 71,           // 円弧分解
        TRANSFORM_ROOM2 = 72,       // 床組方向変更2
        BaseCommandLoft3 = 73,

        /*
         * バルコニーの入力方法（組み合わせて指定）
         */
        FILLPOLYGON = 0x100,
        FILLPOLYGON_FREE = 0x200,
        FILLPOLYGONSIDE = 0x400,
        AREAPOLYGON = 0x800,
        AREAPOLYGON_FREE = 0x1000,
        AREAPOLYGONSIDE = 0x2000,
    }
}
