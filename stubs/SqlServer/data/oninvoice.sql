-- On-invoice report (part 026): market-programme actions with their promoted products and limit periods, and the invoices
-- with on-invoice discounts that staff (DW_Staff) wrote for outlets of cities (DW_Territory) and distributors (DW_Distributor).
CREATE TABLE OI_Action (Action_ID int PRIMARY KEY, ActionName nvarchar(100), DateStart date, DateEnd date);
INSERT INTO OI_Action VALUES (1, 'Скидка 5% на Жигулевское', '2024-03-01', '2024-03-31'), (2, 'Весенняя акция банка', '2024-03-15', '2024-05-15'),
 (3, 'Новогодняя акция', '2023-12-01', '2024-01-15'), (4, 'Летняя акция ПЭТ', '2024-06-01', '2024-08-31');

CREATE TABLE OI_ActionSKU (Action_ID int, Product_id int);
INSERT INTO OI_ActionSKU VALUES (1, 11), (2, 21), (2, 22), (3, 12), (4, 31);

CREATE TABLE OI_LimitPeriod (LimitPeriod_ID int PRIMARY KEY, Action_ID int, DateFrom date, DateTo date, LimitAmount decimal(12,2));
INSERT INTO OI_LimitPeriod VALUES (11, 1, '2024-03-01', '2024-03-15', 5000), (12, 1, '2024-03-16', '2024-03-31', 5000),
 (21, 2, '2024-03-15', '2024-04-14', 8000), (22, 2, '2024-04-15', '2024-05-15', 8000), (31, 3, '2023-12-01', '2024-01-15', 10000),
 (41, 4, '2024-06-01', '2024-08-31', 12000);

CREATE TABLE OI_Invoice (InvoiceNo nvarchar(20) PRIMARY KEY, InvoiceDate date, Staff_id int, Action_ID int, OL_Name nvarchar(100), City_id int, Distr_id int);
INSERT INTO OI_Invoice VALUES ('Н-0001', '2024-03-04', 10111, 1, 'Кафе Ромашка', 111, 601), ('Н-0002', '2024-03-11', 10111, 1, 'Бар Пивной двор', 111, 601),
 ('Н-0003', '2024-03-20', 10112, 2, 'Магазин Продукты', 112, 601), ('Н-0004', '2024-03-22', 10211, 2, 'Супермаркет Тула', 121, 602),
 ('Н-0005', '2024-04-02', 10111, 2, 'Кафе Ромашка', 111, 601), ('Н-0006', '2024-01-10', 10112, 3, 'Магазин Продукты', 112, 601);

CREATE TABLE OI_InvoiceLine (InvoiceNo nvarchar(20), Product_id int, ProductName nvarchar(100), Volume decimal(12,2), Amount decimal(12,2), Discount decimal(12,2));
INSERT INTO OI_InvoiceLine VALUES ('Н-0001', 11, 'Жигулевское 0,5', 24, 1200, 60), ('Н-0001', 12, 'Балтика 3 0,5', 12, 720, 0),
 ('Н-0002', 11, 'Жигулевское 0,5', 48, 2400, 120), ('Н-0003', 21, 'Балтика 9 банка', 24, 1680, 84), ('Н-0003', 22, 'Туборг банка', 12, 960, 48),
 ('Н-0003', 13, 'Балтика 7 0,5', 6, 420, 0), ('Н-0004', 21, 'Балтика 9 банка', 36, 2520, 126), ('Н-0005', 22, 'Туборг банка', 24, 1920, 96),
 ('Н-0006', 12, 'Балтика 3 0,5', 30, 1800, 90);

