using System.Windows;

namespace Briveto.Madori.Framework
{
    /// <summary>
    /// 作図画面とは別に開く、このプログラムのウィンドウ。
    /// 部品の基準点を決めるとき、BaseCommandDat は開いているウィンドウの中から最後のこれを探し、その位置で基準点の左右を決める
    /// </summary>
    public class WPFWindow : Window
    {
    }
}
