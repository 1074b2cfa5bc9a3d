/*
 * Loads books through named collection queries, whose names must match those defined in
 * BookCollectionDM.
 */
using OPF.Collections;
using OPF;


namespace Introduction.bo
{
	public class BookCollection : Collection
	{
         public void LoadAll(){
            base.Load("Book.LoadAll", new ParameterCollection());
		}
        
        public void LoadByAuthorName(string AuthorName){
			// The parameter name AuthorName binds to :AuthorName in the matching SQL.
			base.Load("Book.LoadByAuthorName", new ParameterCollection("AuthorName", AuthorName));
		}
	}
}
