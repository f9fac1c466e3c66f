-- The fast-food shop's database (SQLite): applied by FastFoodDataBaseEntities when the database is new.
CREATE TABLE Users (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, Password TEXT, PhoneNo TEXT, Email TEXT, Address TEXT);
CREATE TABLE Products (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, Price TEXT, Path TEXT, Category TEXT);
CREATE TABLE Admins (Email TEXT PRIMARY KEY, Password TEXT);
CREATE TABLE Orders (Id INTEGER PRIMARY KEY AUTOINCREMENT, UserId INTEGER NOT NULL, Dish TEXT);

INSERT INTO Users (Name, Password, PhoneNo, Email, Address) VALUES ('Ali Khan', 'ali123', '0300-1234567', 'ali@example.com', '12 Mall Road');
INSERT INTO Products (Name, Price, Path, Category) VALUES
  ('Zinger Burger', '350', '/Images/zinger.jpg', 'Burger'),
  ('Beef Burger', '450', '/Images/beef.jpg', 'Burger'),
  ('Fajita Pizza', '900', '/Images/fajita.jpg', 'Pizza'),
  ('Cheese Pizza', '800', '/Images/cheese.jpg', 'Pizza'),
  ('Masala Fries', '200', '/Images/fries.jpg', 'Fries'),
  ('Family Deal', '1500', '/Images/family.jpg', 'Deal');
INSERT INTO Admins (Email, Password) VALUES ('admin@example.com', 'admin123');
INSERT INTO Orders (UserId, Dish) VALUES (1, 'Zinger Burger'), (1, 'Masala Fries');
