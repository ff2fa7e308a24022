namespace Briveto.Madori.Common
{
    /// <summary>
    /// State shared by the commands and the drawing database.
    /// </summary>
    public static class CommonValue
    {
        /// <summary>
        /// 背景画像：true＝座標参照モード、false＝表示モード
        /// </summary>
        public static bool m_bBackImageShowMode = false;
        /// <summary>
        /// 背景画像ロックモード：選択と当たり判定は true の間だけ背景画像を拾う
        /// </summary>
        public static bool m_bBackImageLockMode = false;
    }
}
