/*
 * Supplies the SQL that the data manager runs for each operation on one Book row. The :Name
 * placeholders bind to parameters of the same name, and :ID selects the row for delete, load and
 * update.
 */
using System;

using OPF.DataManager;
using OPF;


using System.Data.SqlClient;



namespace Introduction.bo{
	public class BookDM: PersistentSqlDataManager{
	
		public BookDM(Type ConnectedObjectType): base(ConnectedObjectType)
		{
		}
	
		/// <summary>
		/// Insert and Update write the same columns, including Dyn_Props. Every :Name parameter
		/// used here must be supplied when the command runs.
		/// </summary>
		protected override void SetCommands(){
			//DELETE
			SetCommand(DMOperations.Delete, @"delete from Books where ID = :ID;");
			//LOAD
			SetCommand(DMOperations.Load, @"select * from Books where ID = :ID;");
            //INSERT
            SetCommand(DMOperations.Insert, @"insert into Books (ID, Title, Released, Author, Gender, ReleaseDate, Dyn_Props) values (:ID, :Title, :Released, :Author, :Gender, :Releasedate, :Dyn_Props);" );
			//UPDATE
			SetCommand(DMOperations.Update, @"update Books set Title = :Title, Released = :Released, Author = :Author, Gender = :Gender, ReleaseDate = :Releasedate, Dyn_Props = :Dyn_Props where ID = :ID" );
		}
	}
}
