/*
 * Japanese prompts that ask the user to pick an element or command, then a placement point,
 * opposite corner, start or end point, second point, direction or depth; the 90 series asks for a
 * name, a text position, a corner or the side a window faces out.
 */
namespace Briveto.Madori.Common
{
    static public class MsgText
    {
        public const string Message0 = "要素またはコマンドを選択してください";
        public const string Message1 = "配置基準点を指示してください";
        public const string Message2 = "対角点を指示してください";
        public const string Message3 = "始点を指示してください";
        public const string Message4 = "終点を指示してください";
        public const string Message5 = "２点目を指示してください";
        public const string Message6 = "配置方向を指示してください";
        public const string Message7 = "シンボルの向きを指示してください";
        public const string Message8 = "シンボルの向きと奥行きを指示してください";
        public const string Message9 = "奥行きを指示してください";
        public const string Message90 = "名称を選択してください";
        public const string Message91 = "文字位置を指示してください";
        public const string Message92 = "コーナーを指示してください";
        public const string Message93 = "窓が出る側を指示してください";
    }
}
