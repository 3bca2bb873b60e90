-- POC mapping (parts 030 and 031): mapping waves and the outlets (POC) each M2's team mapped in a wave, with the
-- outlet's channel, type, volume (dal) and category (NULL until calculated). Runs after common.sql and urm.sql.
CREATE TABLE POC_Wave (Wave_ID int PRIMARY KEY, WaveName nvarchar(100), DateFrom date, DateTo date);
INSERT INTO POC_Wave VALUES (1, 'Волна 1 (весна 2019)', '2019-03-01', '2019-05-31'), (2, 'Волна 2 (осень 2019)', '2019-09-01', '2019-11-30');

-- An M2 for the South M3, so that both M4s have mapped outlets.
INSERT INTO DW_Staff VALUES (2011, 201, 'Белова Б.Б. (M2)', 2, 1, 74, NULL, '2017-01-01', NULL);

CREATE TABLE POC_Outlet (POC_ID int PRIMARY KEY, Wave_ID int, Staff_id int, Channel_id int, OutletName nvarchar(100),
 Address nvarchar(200), OutletType nvarchar(50), Volume decimal(12,2), Seats int, Cathegory nvarchar(10), Covered bit);
INSERT INTO POC_Outlet VALUES
 (1001, 1, 1011, 1, 'Бар "Якорь"', 'Подольск, ул. Ленина 1', 'Бар', 820, 60, 'A', 1),
 (1002, 1, 1011, 1, 'Кафе "Уют"', 'Подольск, ул. Мира 5', 'Кафе', 240, 30, 'C', 1),
 (1003, 1, 1012, 1, 'Паб "Дублин"', 'Химки, пр. Мира 12', 'Паб', 510, 80, NULL, 0),
 (1004, 1, 1021, 2, 'Магазин "Продукты"', 'Тула, ул. Советская 3', 'Магазин', 130, 0, 'C', 1),
 (1005, 1, 1021, 2, 'Минимаркет "24"', 'Тула, ул. Пушкина 8', 'Минимаркет', 300, 0, NULL, 1),
 (1006, 1, 2011, 1, 'Ресторан "Море"', 'Сочи, Курортный пр. 20', 'Ресторан', 650, 120, 'B', 1),
 (1007, 1, 2011, 1, 'Кафе "Пляж"', 'Сочи, ул. Приморская 4', 'Кафе', 90, 25, NULL, 0),
 (1008, 1, 2011, 3, 'Сеть "Юг-Маркет" №1', 'Сочи, ул. Горького 7', 'Супермаркет', 1200, 0, 'A', 1),
 (2001, 2, 1011, 1, 'Бар "Якорь"', 'Подольск, ул. Ленина 1', 'Бар', 760, 60, NULL, 1),
 (2002, 2, 1021, 2, 'Магазин "Продукты"', 'Тула, ул. Советская 3', 'Магазин', 170, 0, NULL, 1),
 (2003, 2, 2011, 1, 'Ресторан "Море"', 'Сочи, Курортный пр. 20', 'Ресторан', 430, 120, NULL, 1);

-- Write access to the POC mapping report (104): category recalculation is for these logins.
INSERT INTO URM_UserAccess VALUES ('admin', 104, 1), ('tester', 104, 1);
