namespace Briveto.Madori.Define
{
    /// <summary>
    /// 部品配置の向き指定（BaseCommandDat の datAspect：1 = 回転なし）
    /// </summary>
    public enum DATADELKIND
    {
        DATADELKIND_NO_DELALL = 1,
    }

    /// <summary>
    /// 固定文字列の書込み方向（BaseCommandDatAddFixString と同じ 0:自動 1:横 2:縦）
    /// </summary>
    public enum STRINGASPECT
    {
        STRINGASPECT_AUTO,
        STRINGASPECT_YOKO,
        STRINGASPECT_TATE,
    }

    /// <summary>
    /// 床材（ハッチング）パターン番号：0 はパターンなし
    /// </summary>
    public enum FRORINGKIND
    {
        FRORINGKIND_NONE,
    }

    /// <summary>
    /// ハッチング要素の Mode：ハッチング指定 2、パターン番号はビット 2～4（マスク 28）
    /// </summary>
    public enum HATCHINGMODEKINDS
    {
        MODE_HATCH = 2,
        MODE_BIT_KIND = 2,
        MODE_FULL = 28,
    }
}
