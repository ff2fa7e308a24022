/*
 * Rectangle-area command for placing a pipe space or a meter box, with rectangle picking inherited
 * from BaseCommandRectArea. The mode given to the constructor only selects the name shown in
 * status messages, while CommandMode is set to ID_WALLRECT_PS for both kinds. Repeat is switched
 * off, so the command stops after one placement, and ending it resets the room palette's CmdNo.
 */
using System.Windows;
using Briveto.Madori.Common;
using Briveto.Madori.DB;


namespace Briveto.Madori.Framework.Command
{
    /// <summary>
    /// パイプスペース、メータボックスの配置
    /// </summary>
    public class BaseCommandWallRectPsMb : BaseCommandRectArea
    {
        //部品種別（パイプスペース、メータボックスの選択）用
        private CommandType ElementMode { get; set; }
        //部品モード（壁つき、壁なしの選択）用
        private int wallMode;
        /// <summary>
        /// roomName is refreshed on each SetStatusMessage call. A mode other than PS or MB keeps
        /// the previous value, which starts out empty.
        /// </summary>
        private string roomName = "";

        public BaseCommandWallRectPsMb(MainPage page, CommandType mode, int wallmode)
            : base(page, "BaseCommandWallRectPsMb")
        {
            CommandMode = CommandType.ID_WALLRECT_PS;
            this.wallMode = wallmode;
            this.ElementMode = mode;
            SetStatusMessage(CommandCounter);
        }

        /// <summary>
        /// 終了
        /// </summary>
        public override void BaseEndCommand()
        {
            base.BaseEndCommand();
            PaletteManager.RoomPalette.CmdNo = 0;
        }

        /// <summary>
        /// コマンドのステータスメッセージを取得
        /// </summary>
        /// <param name="cnt"></param>
        public override void SetStatusMessage(int cnt)
        {
            string strMsg = "";

            // コマンド名を決める
            switch (this.ElementMode)
            {
                case CommandType.ID_WALLRECT_PS:
                    roomName = "Rooms:パイプスペース";
                    break;
                case CommandType.ID_WALLRECT_MB:
                    roomName = "Rooms:メーターボックス";
                    break;
            }

            switch (cnt)
            {
                case 0:
                    strMsg = roomName + "：配置点を指示してください(右クリックで操作終了)";
                    break;
                case 1:
                // Steps 1 and 2 share the diagonal-point prompt.
                case 2:
                    strMsg = roomName + "：対角点を指示してください";
                    break;
                default:
                    strMsg = roomName + "：???" + cnt.ToString();
                    break;
            }
            if (cnt != 0) strMsg += "(右クリックでやり直し)";
            mainPage.SetStatusBarMessage(strMsg);
            SetScrollbarStatus(cnt == 0);
        }

        /// <summary>
        /// 繰り返し配置しない
        /// </summary>
        public override void SetRepeatFlag()
        {
            // Clearing Status stops the command after a placement instead of starting another.
            this.Status = false;
        }
    }
}
