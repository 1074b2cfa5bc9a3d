/*
 * Book is a persistent entity whose attributes map it to the Books table and its properties to the
 * matching columns. Title, Released, Author and Gender are marked Mandatory, while ReleaseDate is
 * not. The constructors only pass flags and an XML definition on to the base class.
 */
using System;
using System.Windows.Forms;
using OPF;
using OPF.DataManager;
using OPF.Attributes;

namespace Introduction.bo
{
    [MapClass("Books")]
	public class Book : Persistent
	{
		/// <summary>
		/// A new Book starts as Male, with an empty title and author, not released, and with the
		/// date set to DateTime.MinValue.
		/// </summary>
		private Gender _Gender = Gender.Male;
		private string _Title = "";
        private string _Author = "";
		private bool   _Released = false;
        private DateTime _Releasedate = DateTime.MinValue;
        
		public Book(){}
        public Book(PersistentFlags PersistentFlags) : base(PersistentFlags){}
        public Book(PersistentFlags PersistentFlags, string XmlDefinition) : base(PersistentFlags, XmlDefinition){}
        public Book(string XmlDefinition) : base(XmlDefinition){}
        
        [Mandatory]
        [MapField("Title")]
        public string Title 
        {
            get { return _Title; } 
            set { _Title = value; } 
        }
        
        [MapField("Released")] 
        [Mandatory]
        public bool Released 
        {
            get { return _Released; } 
            set { _Released = value; }
        }
        
        [Mandatory]
        [MapField("Author")]
        public string Author 
        {
            get { return _Author; }
            set { _Author = value; }
        }

        [MapField("Gender")]
        [Mandatory]
        public Gender Gender 
        {
            get { return _Gender; }
            set { _Gender = value; }
        }
        
        [MapField("ReleaseDate")]
        public DateTime Releasedate 
        {
            get { return _Releasedate; }
            set { _Releasedate = value; }
        }
        
        /// <summary>
        /// This property is left out of the mapping. For example, title X and author Y give "X"
        /// written by "Y", with the double quotes included.
        /// </summary>
        [NotPersistent]
        public string TitleAndAutor {
            get { return "\"" + this.Title + "\" written by \"" + this.Author + "\""; }
        }
        
        
        
	}
}
