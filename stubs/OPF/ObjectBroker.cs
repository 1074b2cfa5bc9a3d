// Stand-in for the OPF persistence framework that the program uses, which is not in this
// repository: the broker keeps the registrations and the open transaction.
using System;
using System.Collections;
using OPF.Collections;
using OPF.DataManager;
using OPF.Storages;

namespace OPF.ObjectBroker
{
	public class SingleInProcessObjectBroker
	{
		private OleDbStorage _DefaultStorage = null;
		/// <summary>
		/// The data manager of each registered persistent and collection type.
		/// </summary>
		private Hashtable _DataManagers = new Hashtable();
		private Hashtable _StorageCommands = new Hashtable();
		/// <summary>
		/// Collections saved in the open transaction, brought back by a rollback.
		/// </summary>
		private ArrayList _Saved = new ArrayList();

		public OleDbStorage DefaultStorage
		{
			get { return _DefaultStorage; }
			set { _DefaultStorage = value; }
		}

		public void RegisterPersistent(Type PersistentType, Type DataManagerType)
		{
			_DataManagers[PersistentType] = Activator.CreateInstance(DataManagerType, new object[] { PersistentType });
		}

		public void RegisterCollection(Type CollectionType, Type DataManagerType, Type PersistentType)
		{
			CollectionSqlDataManager vDataManager = (CollectionSqlDataManager)Activator.CreateInstance(DataManagerType);
			vDataManager._PersistentType = PersistentType;
			_DataManagers[CollectionType] = vDataManager;
		}

		public void RegisterStorageCommand(StorageCommand StorageCommand)
		{
			_StorageCommands[StorageCommand.Name] = StorageCommand;
		}

		/// <summary>
		/// An ExecuteScalar command gives a list that holds its one value.
		/// </summary>
		public ArrayList ExecuteStorageCommand(string Name, ParameterCollection Parameters)
		{
			ArrayList vResult = new ArrayList();
			vResult.Add(_DefaultStorage.ExecuteScalar(((StorageCommand)_StorageCommands[Name]).Command, Parameters));
			return vResult;
		}

		public void StartTransaction()
		{
			_Saved.Clear();
			_DefaultStorage.StartTransaction();
		}

		public void Commit()
		{
			_DefaultStorage.Commit();
			_Saved.Clear();
		}

		/// <summary>
		/// Undoes the open transaction in the database and in the collections saved in it.
		/// </summary>
		public void Rollback()
		{
			_DefaultStorage.Rollback();
			foreach (Collection vCollection in _Saved)
				vCollection.Restore();
			_Saved.Clear();
		}

		internal object GetDataManager(Type Type)
		{
			return _DataManagers[Type];
		}

		internal void Saving(Collection Collection)
		{
			_Saved.Add(Collection);
		}
	}
}
