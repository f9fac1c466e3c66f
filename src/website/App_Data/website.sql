-- The company site's database (namespace WebSite, appSettings "constring"): schema and the few rows the pages show.
-- Applied by the SQL Server stand-in (stubs/SqlServer) when its database file does not exist yet.
create table config (webTitle nvarchar(100), CompanyName nvarchar(100), Companyaddr nvarchar(200), CompanyPhone nvarchar(50),
  CompanyEmail nvarchar(100), CompanyFax nvarchar(50), indexIntroduction ntext, indexContact ntext);
create table card (ID int identity(1,1) primary key, title nvarchar(200), content ntext, pubTime datetime);
create table news (ID int identity(1,1) primary key, title nvarchar(200), content ntext, pubTime datetime);
create table NewsClass (ID int identity(1,1) primary key, className nvarchar(50));
create table pictureClass (ID int identity(1,1) primary key, className nvarchar(50));
create table picture (ID int identity(1,1) primary key, pictureClass_ID int, title nvarchar(200), path nvarchar(200), orders int);
create table message (ID int identity(1,1) primary key, title nvarchar(200), qq nvarchar(50), name nvarchar(50), phone nvarchar(50),
  Email nvarchar(100), content ntext, pubTime datetime default getdate());
create table admin (ID int identity(1,1) primary key, username nvarchar(50), pwd nvarchar(50));

insert into config values ('某某科技有限公司', '某某科技有限公司', '某市某区某路1号', '010-12345678', 'info@example.com', '010-12345679',
  '<p>本公司成立于2005年，专业从事软件开发与系统集成。</p>', '<p>电话：010-12345678　邮箱：info@example.com</p>');
insert into card (title, content, pubTime) values ('高新技术企业', '2015年获评高新技术企业。', '2015-12-01 00:00:00');
insert into card (title, content, pubTime) values ('诚信单位', '2018年获评诚信单位。', '2018-06-01 00:00:00');
insert into news (title, content, pubTime) values ('公司网站开通', '<p>公司网站正式开通。</p>', '2026-01-05 09:00:00');
insert into news (title, content, pubTime) values ('新产品发布', '<p>新一代产品正式发布。</p>', '2026-03-10 09:00:00');
insert into NewsClass (className) values ('公司新闻');
insert into NewsClass (className) values ('行业动态');
insert into pictureClass (className) values ('产品');
insert into pictureClass (className) values ('荣誉');
insert into picture (pictureClass_ID, title, path, orders) values (1, '产品一', 'images/sample.png', 0);
insert into picture (pictureClass_ID, title, path, orders) values (1, '产品二', 'images/sample.png', 0);
insert into picture (pictureClass_ID, title, path, orders) values (1, '产品三', 'images/sample.png', 0);
insert into picture (pictureClass_ID, title, path, orders) values (2, '证书', 'images/sample.png', 0);
insert into admin (username, pwd) values ('admin', 'admin');
