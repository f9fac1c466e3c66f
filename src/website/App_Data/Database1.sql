-- The bookstore's database (Database1Entities): schema and seed rows, applied to an empty SQLite database.
CREATE TABLE Catagory (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT);
CREATE TABLE Publisher (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, Rating INTEGER);
CREATE TABLE Author (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT);
CREATE TABLE Book (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, Price INTEGER, Quantity INTEGER, Catagory TEXT, Author TEXT, Publisher TEXT);
CREATE TABLE Customer (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, Password TEXT, Email TEXT, Phone INTEGER, Address TEXT);
CREATE TABLE Orders (Id INTEGER PRIMARY KEY AUTOINCREMENT, Cid INTEGER REFERENCES Customer(Id), Amount INTEGER);
CREATE TABLE OrderDetail (Id INTEGER PRIMARY KEY AUTOINCREMENT, Oid INTEGER REFERENCES Orders(Id), Price INTEGER, Pid INTEGER REFERENCES Book(Id));
CREATE TABLE Admin (Name TEXT PRIMARY KEY, Password TEXT);
CREATE TABLE Contact (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, Email TEXT, Message TEXT);

INSERT INTO Catagory (Id, Name) VALUES (2, 'Fiction'), (3, 'Science'), (4, 'History'), (5, 'Computing');
INSERT INTO Publisher (Name, Rating) VALUES ('Penguin', 5), ('Oxford', 3), ('Pearson', 4), ('Wiley', 2), ('Springer', 1);
INSERT INTO Author (Name) VALUES ('Orwell'), ('Hawking'), ('Knuth'), ('Beard');
INSERT INTO Book (Name, Price, Quantity, Catagory, Author, Publisher) VALUES
  ('1984', 300, 10, 'Fiction', 'Orwell', 'Penguin'),
  ('Animal Farm', 200, 5, 'Fiction', 'Orwell', 'Penguin'),
  ('A Brief History of Time', 450, 7, 'Science', 'Hawking', 'Oxford'),
  ('The Art of Computer Programming', 900, 3, 'Computing', 'Knuth', 'Pearson'),
  ('SPQR', 350, 4, 'History', 'Beard', 'Wiley');
INSERT INTO Customer (Name, Password, Email, Phone, Address) VALUES ('ali', '1234', 'ali@example.com', 5551234, '12 Main Street');
INSERT INTO Admin (Name, Password) VALUES ('admin', 'admin123');
