/*
 * Links each collection query name used by BookCollection to its SQL text. The :AuthorName
 * placeholder is filled from the named parameter.
 */
using OPF.DataManager;
using OPF;


namespace Introduction.bo{
	public class BookCollectionDM: CollectionSqlDataManager{
        string LoadAllSQL = @"select * from Books;";
        string LoadByAuthorNameSQL = @"select * from Books where Author = :AuthorName";
		
        protected override void DefineCollections(){
			base.DefineCollection("Book.LoadAll",LoadAllSQL); 
			base.DefineCollection("Book.LoadByAuthorName",LoadByAuthorNameSQL); 
		}
	}
}
