/*
 * Collections that keep each member's Parent in step with membership: after the change event is
 * raised, removed items get Parent null and added items get the parent given to the constructor.
 * The typed subclasses only choose the element type; a collection built without a parent sets
 * Parent to null on every item added.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Briveto.Madori.Framework.Dialog.Command.Template.ViewModel
{
	//ExplorerNodeViewModelからなるコレクションの基底クラス
	public abstract class ExplorerNodeViewModelCollectionBase<T> : ObservableCollection<T> where T : ExplorerNodeViewModel
	{
		// コンストラクター
		public ExplorerNodeViewModelCollectionBase( ExplorerNodeViewModel parent )
		{
			_parent = parent;
		}
		public ExplorerNodeViewModelCollectionBase() : this( null ) { }

		// Collectionが変更されたらParentを更新する
		protected override void OnCollectionChanged( NotifyCollectionChangedEventArgs e )
		{
			// The event is raised before Parent is updated, so handlers still see the old Parent
			// values.
			base.OnCollectionChanged( e );
			// Clear raises a Reset with no OldItems, so cleared items keep their Parent; a replace
			// clears the old item's Parent and sets the new one's.
			if( e.OldItems != null )
			{
				SetParents( e.OldItems.Cast<T>() , null );
			}
			if( e.NewItems != null )
			{
				SetParents( e.NewItems.Cast<T>() , _parent );
			}
		}
		private static void SetParents( IEnumerable<T> items , ExplorerNodeViewModel parent )
		{
			foreach( var item in items )
			{
				item.Parent = parent;
			}
		}

		// 親ディレクトリへの参照
		private ExplorerNodeViewModel _parent;
	}

	//ExplorerNodeViewModelからなるコレクション
	public class ExplorerNodeViewModelCollection : ExplorerNodeViewModelCollectionBase<ExplorerNodeViewModel>
	{
		public ExplorerNodeViewModelCollection() { }
		public ExplorerNodeViewModelCollection( ExplorerNodeViewModel parent ) : base( parent ) { }
	}

	//FileNodeViewModelからなるコレクション
	public class FileNodeViewModelCollection : ExplorerNodeViewModelCollectionBase<FileNodeViewModel>
	{
		public FileNodeViewModelCollection() { }
		public FileNodeViewModelCollection( ExplorerNodeViewModel parent ) : base( parent ) { }
	}

	//DirectoryNodeViewModelからなるコレクション
	public class DirectoryViewModelCollection : ExplorerNodeViewModelCollectionBase<DirectoryNodeViewModel>
	{
		public DirectoryViewModelCollection() { }
		public DirectoryViewModelCollection( ExplorerNodeViewModel parent ) : base( parent ) { }
	}

	//DriveNodeViewModelからなるコレクション
	public class DriveViewModelCollection : ExplorerNodeViewModelCollectionBase<DriveNodeViewModel>
	{
		public DriveViewModelCollection() { }
		public DriveViewModelCollection( ExplorerNodeViewModel parent ) : base( parent ) { }
	}
}
