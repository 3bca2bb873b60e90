-- Every-visit inventory (part 018): the outlets that merchandisers (DW_Staff) visit and the equipment counted on each
-- visit, dated relative to today (the report is for the current month).
CREATE TABLE EVI_Outlet (OL_id bigint PRIMARY KEY, OLName nvarchar(100), OLAddress nvarchar(200));
INSERT INTO EVI_Outlet VALUES (5001, 'Кафе Ромашка', 'Подольск, ул. Ленина, 1'), (5002, 'Бар Пивной двор', 'Подольск, ул. Мира, 7'),
 (5003, 'Магазин Продукты', 'Химки, Ленинградское ш., 12'), (5004, 'Супермаркет Сочи', 'Сочи, Курортный пр., 40');

CREATE TABLE EVI_Inventory (Visit_id int, Staff_id int, OL_id bigint, VisitDate date, Invent_No nvarchar(20), ModelName nvarchar(50), Found bit, Comment nvarchar(200));
INSERT INTO EVI_Inventory VALUES
 (1, 10111, 5001, date('now', 'localtime', 'start of month'), 'INV-1001', 'Холодильник Frigoglass 500', 1, NULL),
 (1, 10111, 5001, date('now', 'localtime', 'start of month'), 'INV-1002', 'Стеллаж 5 полок', 1, NULL),
 (2, 10111, 5002, date('now', 'localtime', 'start of month'), 'INV-1003', 'Разливная установка', 0, 'Нет на месте'),
 (3, 10112, 5003, date('now', 'localtime'), 'INV-1004', 'Холодильник Frigoglass 300', 1, NULL),
 (4, 201, 5004, date('now', 'localtime'), 'INV-1005', 'Холодильник Frigoglass 500', 1, 'Поврежден'),
 (5, 10111, 5001, date('now', 'localtime', 'start of month', '-1 month'), 'INV-1001', 'Холодильник Frigoglass 500', 1, NULL);
