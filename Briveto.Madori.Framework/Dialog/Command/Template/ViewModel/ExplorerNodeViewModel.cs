/*
 * Builds a lazily loaded tree of view models over the folders under TemplateRootPath: GetDrives
 * makes one DriveNodeViewModel per top-level folder, and each directory reads its subfolders and
 * files from disk only on the first read of ChildDirectories or ChildFiles. FullPath is built
 * through Parent links and cached, so the collections that set Parent on add keep paths right.
 * Loaded children are kept, so later changes on disk are not seen.
 */
using System.IO;
using System.Linq;
using System.Text;

namespace Briveto.Madori.Framework.Dialog.Command.Template.ViewModel
{
	/// <summary>
	/// ドライブやファイルを表わすViewModel
	/// </summary>
	public class ExplorerNodeViewModel : ViewModelBase
	{
		// 名前
		private string _name;
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				if( object.Equals( _name , value ) )
				{
					return;
				}
				_name = value;
				OnPropertyChanged( "Name" );
			}
		}

		// 親
		private ExplorerNodeViewModel _parent;
		public ExplorerNodeViewModel Parent
		{
			get
			{
				return _parent;
			}
			internal set
			{
				if( object.Equals( _parent , value ) )
				{
					return;
				}
				_parent = value;
				// Drops this node's cached path so the next FullPath read rebuilds it from the new
				// parent.
				_fullPath = null;
				OnPropertyChanged( "Parent" );
				OnPropertyChanged( "FullPath" );
			}
		}

		// FullPath
		private string _fullPath;
		public string FullPath
		{
			get
			{
				// Built once and cached as parent path, a backslash, then Name, e.g. parent
				// "Root\Plans" and Name "A" give "Root\Plans\A"; a node without a parent yields
				// just its Name.
				if( _fullPath == null )
				{
					var sb = new StringBuilder();
					if( Parent != null )
					{
						sb.Append( Parent.FullPath ).Append( '\\' );
					}
					sb.Append( Name );
					_fullPath = sb.ToString();
				}
				return _fullPath;
			}
		}

		/// <summary>
		/// テンプレートフォルダのドライブ下のディレクトリ取得
		/// </summary>
		/// <returns></returns>
		public static DriveViewModelCollection GetDrives()
		{
			var list = Directory.GetDirectories( TemplateRootPath ).Select( d => new DriveNodeViewModel
			{
				_fullPath = Path.GetFullPath( d ) ,
				Name = Path.GetFileNameWithoutExtension( d )
			} );

			DriveViewModelCollection retCol = new DriveViewModelCollection();
			foreach( var o in list )
			{
				bool isSampleAdd = false;
				// Folders are left out only when IsSampleShow is false and IsSample reports the
				// name as a sample.
				if( !IsSampleShow )
				{
					isSampleAdd = IsSample( o.Name.ToString() );
				}

				if( !isSampleAdd )
				{
					retCol.Add( o );
				}
			}
			return retCol;
		}

		/// <summary>
		/// 指定された文字列がサンプルフォルダかチェック
		/// </summary>
		/// <param name="chkName"></param>
		/// <returns></returns>
		private static bool IsSample( string chkName )
		{
			return false;
		}
	}

	/// <summary>
	/// ファイルを表わすViewModel
	/// </summary>
	public class FileNodeViewModel : ExplorerNodeViewModel
	{
		// ファイルサイズ
		private long _size;
		public long Size
		{
			get
			{
				return _size;
			}
			set
			{
				if( object.Equals( _size , value ) )
				{
					return;
				}
				_size = value;
				OnPropertyChanged( "Size" );
			}
		}

	}


	/// <summary>
	/// ディレクトリを表わすViewModel
	/// </summary>
	public class DirectoryNodeViewModel : ExplorerNodeViewModel
	{
		// 子ディレクトリのコレクション
		private DirectoryViewModelCollection _childDirectories;
		public DirectoryViewModelCollection ChildDirectories
		{
			get
			{
				if( _childDirectories == null )
				{
					_childDirectories = new DirectoryViewModelCollection( this );
					// The collection was created with this node as parent, so each Add sets the
					// child's Parent and its FullPath becomes this path plus the folder name.
					foreach( var f in Directory.GetDirectories( FullPath ).Select( name => new DirectoryNodeViewModel { Name = Path.GetFileName( name ) } ) )
					{
						_childDirectories.Add( f );
					}
				}
				return _childDirectories;
			}
		}

		// 子ファイルのコレクション
		private FileNodeViewModelCollection _childFiles;
		public FileNodeViewModelCollection ChildFiles
		{
			get
			{
				if( _childFiles == null )
				{
					_childFiles = new FileNodeViewModelCollection();
					foreach( var f in Directory.GetFiles( FullPath ).Select( name => new FileNodeViewModel { Name = Path.GetFileName( name ) , Size = new FileInfo( name ).Length } ) )
					{
						_childFiles.Add( f );
						// This collection has no parent, so Add sets Parent to null; Parent is
						// assigned after Add because a value set before would be reset by the
						// collection.
						f.Parent = this;
					}
				}
				return _childFiles;
			}
		}
	}


	/// <summary>
	/// ドライブを表わすViewModel
	/// </summary>
	public class DriveNodeViewModel : DirectoryNodeViewModel
	{

	}
}
