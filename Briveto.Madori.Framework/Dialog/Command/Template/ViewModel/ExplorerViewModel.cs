/*
 * Exposes the top level of the template folder tree, calling GetDrives on the first read of Drives
 * and returning that same collection afterwards.
 */
namespace Briveto.Madori.Framework.Dialog.Command.Template.ViewModel
{
	/// <summary>
	/// ドライブのコレクションを持つViewModel
	/// </summary>
	public class ExplorerViewModel : ViewModelBase
	{
		// ドライブのコレクション
		private DriveViewModelCollection _drives;
		public DriveViewModelCollection Drives
		{
			get
			{
				if( _drives == null )
				{
					_drives = ExplorerNodeViewModel.GetDrives();
				}
				return _drives;
			}
		}
	}
}
