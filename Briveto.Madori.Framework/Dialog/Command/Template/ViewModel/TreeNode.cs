/*
 * Tree view node that only tracks whether it is selected, raising a property change through
 * Prism's NotificationObject when the value actually changes.
 */
using Microsoft.Practices.Prism.ViewModel;

namespace Briveto.Madori.Framework.Dialog.Command.Template.ViewModel
{
	/// <summary>
	/// テンプレートパーツダイアログ、テンプレート図面選択ダイアログのTreeViewのノードクラス
	/// </summary>
	public class TreeNode : NotificationObject
	{
		public bool IsSelected
		{
			get
			{
				return isSelected;
			}
			set
			{
				if( isSelected != value )
				{
					isSelected = value;
					RaisePropertyChanged( () => IsSelected );    //プロパティ変更通知
				}
			}
		}
		private bool isSelected;
	}
}
