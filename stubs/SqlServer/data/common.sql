-- Shared reference data read by the procedures that several modules call (staff tree, territories, distributors, channels).
-- Sales channels.
CREATE TABLE DW_Channel (Channel_id int PRIMARY KEY, ChannelName nvarchar(50));
INSERT INTO DW_Channel VALUES (1, 'On trade'), (2, 'Off trade'), (3, 'KA trade');

-- Territories: level 1 country, 2 zone, 3 region, 4 city.
CREATE TABLE DW_Territory (Territory_id int PRIMARY KEY, Parent_id int, TerritoryName nvarchar(100), Level int);
INSERT INTO DW_Territory VALUES
 (1, NULL, 'Россия', 1), (2, 1, 'Зона Центр', 2), (3, 1, 'Зона Юг', 2),
 (11, 2, 'Московская обл.', 3), (12, 2, 'Тульская обл.', 3), (21, 3, 'Краснодарский край', 3),
 (111, 11, 'Подольск', 4), (112, 11, 'Химки', 4), (121, 12, 'Тула', 4), (211, 21, 'Сочи', 4);

-- Distributors, each under its region.
CREATE TABLE DW_Distributor (Distr_id int PRIMARY KEY, Region_id int, DistrName nvarchar(100), Status tinyint);
INSERT INTO DW_Distributor VALUES (601, 11, 'ООО Подмосковье-Дистрибуция', 2), (602, 12, 'ООО Тульский дистрибьютор', 2),
 (603, 21, 'ООО Кубань-Трейд', 2), (604, 21, 'ООО Юг-Закрыт', 9);

-- Sales districts of the regions.
CREATE TABLE DW_District (District_Id int PRIMARY KEY, District_name nvarchar(100), Region_id int);
INSERT INTO DW_District VALUES (71, 'Подольск-Север', 11), (72, 'Химки-Центр', 11), (73, 'Тула-Город', 12), (74, 'Сочи-Побережье', 21);

-- Staff: StaffLevel_ID 5 (M5, head) down to 1 (M1, merchandiser); Channel_id NULL above the channel split; a district for
-- M3 and below; Login of the SQL login that is this person; DateTo NULL while in the post.
CREATE TABLE DW_Staff (Staff_id int PRIMARY KEY, Parent_id int, StaffName nvarchar(100), StaffLevel_ID int, Channel_id int,
 District_Id int, Login nvarchar(128), DateFrom date, DateTo date);
INSERT INTO DW_Staff VALUES
 (1, NULL, 'Директор по продажам', 5, NULL, NULL, 'admin', '2015-01-01', NULL),
 (10, 1, 'Иванов И.И. (M4 Центр)', 4, NULL, NULL, 'ivanov', '2015-01-01', NULL),
 (20, 1, 'Петров П.П. (M4 Юг)', 4, NULL, NULL, NULL, '2015-01-01', NULL),
 (101, 10, 'Сидоров С.С. (M3 On trade)', 3, 1, 71, NULL, '2016-01-01', NULL),
 (102, 10, 'Кузнецов К.К. (M3 Off trade)', 3, 2, 73, NULL, '2016-01-01', NULL),
 (201, 20, 'Смирнов А.А. (M3 On trade)', 3, 1, 74, NULL, '2016-01-01', NULL),
 (1011, 101, 'Орлова О.О. (M2)', 2, 1, 71, 'tester', '2017-01-01', NULL),
 (1012, 101, 'Волков В.В. (M2)', 2, 1, 72, NULL, '2017-01-01', '2019-12-31'),
 (1021, 102, 'Зайцева З.З. (M2)', 2, 2, 73, NULL, '2017-01-01', NULL),
 (10111, 1011, 'Морозов М.М.', 1, 1, 71, NULL, '2018-01-01', NULL),
 (10112, 1011, 'Лебедева Л.Л.', 1, 1, 71, NULL, '2018-01-01', NULL),
 (10211, 1021, 'Никитин Н.Н.', 1, 2, 73, NULL, '2018-01-01', NULL);

-- Equipment classes (IPTR).
CREATE TABLE DW_EquipmentClass (EquipmentClass_ID int PRIMARY KEY, EquipmentClassName nvarchar(50));
INSERT INTO DW_EquipmentClass VALUES (1, 'Холодильник'), (2, 'Разливное оборудование'), (3, 'Стеллаж');
