namespace Briveto.Madori.Framework
{
    /// <summary>
    /// シングルトンパターンによる文字列受け渡し用のクラス
    /// </summary>
    public class DragInfo
    {
        /// <summary>
        /// The static readonly field is created once per process, so every caller gets the same
        /// object.
        /// </summary>
        private static readonly DragInfo _instance = new DragInfo();

        /// <summary>
        /// シングルトンパターンによるインスタンスの読み取り専用プロパティ
        /// </summary>
        public static DragInfo GetInstance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// ドラッグ中にドロップ先に伝える文字列
        /// </summary>
        public string DragString { get; set; }

        /// <summary>
        /// ドラッグ中にドロップ先に伝えるテキストの書式
        /// </summary>
        public string InputNum { get; set; } //（文字列の位置番号、マーク枠番号等）

        /// <summary>
        /// ドラッグ中かどうかを示すフラグ
        /// </summary>
        public bool IsDraggingChildWindow { get; set; }

        /// <summary>
        /// ドラッグ中にドロップ先に伝えるテキストの書式変更可能範囲
        /// </summary>
        public bool IsNumInput { get; set; }

        /// <summary>
        /// ドラッグ中にドロップ先に伝えるテキストの書式名称
        /// </summary>
        public string FontTypeString { get; set; }

        /// <summary>
        /// ドラッグ中にドロップ先に伝えるテキストのフォント情報
        /// </summary>
        public string FontSizeString { get; set; }

        /// <summary>
        /// ドラッグ中にドロップ先に伝えるテキストの縦横情報
        /// </summary>
        public int DirectInfo { get; set; }

        /// <summary>
        /// ドラッグ中にドロップ先に伝えるテキストの複線情報
        /// </summary>
        public int MultiLineInfo { get; set; }

        /// <summary>
        /// ドラッグ中にドロップ先に伝えるテキストの高さ情報
        /// </summary>
        public double TextHeight { get; set; }

        /// <summary>
        /// ドラッグ中にドロップ先に伝えるテキストの幅情報
        /// </summary>
        public double TextWidth { get; set; }

        /// <summary>
        /// ドラッグ中にドロップ先に伝えるテキストのドア枠情報
        /// </summary>
        public int MagazineInfo { get; set; }

        /// <summary>
        /// ドラッグ中にドロップ先に伝えるテキストの文字白抜き情報
        /// </summary>
        public int StrBackWhite { get; set; }
    }
}
