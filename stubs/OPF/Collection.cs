// Stand-in for the OPF persistence framework that the program uses, which is not in this
// repository: a collection of objects that is loaded and saved as a whole.
using System;
using System.Collections;
using OPF.DataManager;
using OPF.ObjectBroker;

namespace OPF.Collections
{
	public class Collection
	{
		private ArrayList _Items = new ArrayList();
		/// <summary>
		/// Objects taken out by Delete, deleted from the database by the next Save.
		/// </summary>
		private ArrayList _Deleted = new ArrayList();
		private ArrayList _SavedDeleted = new ArrayList();
		private ArrayList _SavedNew = new ArrayList();

		public int Count
		{
			get { return _Items.Count; }
		}

		public Persistent this[int Index]
		{
			get { return (Persistent)_Items[Index]; }
		}

		public void Add(Persistent Persistent)
		{
			_Items.Add(Persistent);
		}

		public void Delete(Persistent Persistent)
		{
			_Items.Remove(Persistent);
			_Deleted.Add(Persistent);
		}

		public void RemoveFromCollection(Persistent Persistent)
		{
			_Items.Remove(Persistent);
		}

		/// <summary>
		/// Fills the collection with the rows of the SQL defined under Name for its type.
		/// </summary>
		public void Load(string Name, ParameterCollection Parameters)
		{
			SingleInProcessObjectBroker vBroker = Main.ObjectBroker;
			CollectionSqlDataManager vDataManager = (CollectionSqlDataManager)vBroker.GetDataManager(GetType());
			PersistentSqlDataManager vPersistentDataManager = (PersistentSqlDataManager)vBroker.GetDataManager(vDataManager._PersistentType);
			_Items.Clear();
			foreach (Hashtable vRow in vBroker.DefaultStorage.ExecuteQuery((string)vDataManager._Collections[Name], Parameters))
				_Items.Add(vPersistentDataManager.Load(vRow));
		}

		/// <summary>
		/// Deletes the deleted objects, then inserts or updates the others. What it changes in
		/// the collection is noted first, so that a rollback can bring it back.
		/// </summary>
		public void Save()
		{
			SingleInProcessObjectBroker vBroker = Main.ObjectBroker;
			CollectionSqlDataManager vCollectionDataManager = (CollectionSqlDataManager)vBroker.GetDataManager(GetType());
			PersistentSqlDataManager vDataManager = (PersistentSqlDataManager)vBroker.GetDataManager(vCollectionDataManager._PersistentType);
			_SavedDeleted = (ArrayList)_Deleted.Clone();
			_SavedNew.Clear();
			foreach (Persistent vPersistent in _Items)
				if (!vPersistent.IsAssigned())
					_SavedNew.Add(vPersistent);
			vBroker.Saving(this);

			foreach (Persistent vPersistent in _SavedDeleted)
				vDataManager.Delete(vPersistent);
			_Deleted.Clear();
			foreach (Persistent vPersistent in _Items)
				vDataManager.Save(vPersistent);
		}

		internal void Restore()
		{
			_Deleted = _SavedDeleted;
			foreach (Persistent vPersistent in _SavedNew)
				vPersistent._Assigned = false;
		}
	}
}
