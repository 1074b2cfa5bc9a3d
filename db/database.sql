-- The Books table that BookDM reads and writes, with a few books to start with.
-- The build makes db/database.mdb (an SQLite file) from this script when it is missing.
create table Books (
	ID text primary key,
	Title text not null,
	Released boolean not null,
	Author text not null,
	Gender integer not null,
	ReleaseDate datetime,
	Dyn_Props text
);
insert into Books (ID, Title, Released, Author, Gender, ReleaseDate) values ('1', 'The Hobbit', 1, 'J. R. R. Tolkien', 0, '1937-09-21 00:00:00');
insert into Books (ID, Title, Released, Author, Gender, ReleaseDate) values ('2', 'Emma', 1, 'Jane Austen', 1, '1815-12-23 00:00:00');
insert into Books (ID, Title, Released, Author, Gender, ReleaseDate) values ('3', 'Mansfield Park', 1, 'Jane Austen', 1, '1814-07-09 00:00:00');
