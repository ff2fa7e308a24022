/*
 * Keeps the template root folder and the sample-plan switch in static fields, so a value set
 * through SetIsSampleShow on any view model is seen by every instance; subclasses raise
 * PropertyChanged through OnPropertyChanged.
 */
using System.ComponentModel;

namespace Briveto.Madori.Framework.Dialog.Command.Template.ViewModel
{
	/// <summary>
	/// テンプレートダイアログのViewModel基底クラス
	/// </summary>
	public class ViewModelBase : INotifyPropertyChanged
	{
		// テンプレートのルートフォルダ
		public static string TemplateRootPath;
		// サンプル間取りを表示するか
		public static bool IsSampleShow = true;

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged( string propertyName )
		{
			PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( propertyName ) );
		}

		/// <summary>
		/// サンプル間取りの表示とテンプレートのルートフォルダを設定する
		/// </summary>
		public void SetIsSampleShow( bool isSampleShow, string templateRootPath )
		{
			IsSampleShow = isSampleShow;
			TemplateRootPath = templateRootPath;
		}
	}
}
