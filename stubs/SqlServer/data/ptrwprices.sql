-- PTR/PTW prices module (part 032): price types, access, reference lists and the six price/discount tables.
CREATE TABLE typeimportprices (id INT PRIMARY KEY, caption NVARCHAR(100), fileTemplate VARBINARY);
INSERT INTO typeimportprices (id, caption) VALUES
 (1, 'Цены PTR'), (2, 'Цены PTW'), (3, 'Регулярные скидки'), (4, 'Регулярные скидки сетей'), (5, 'Промо-скидки'), (6, 'Промо-скидки сетей');

-- Access level per SQL login: 0 none, 1 read only, 2 read and write.
CREATE TABLE PTRW_Access (login NVARCHAR(128) PRIMARY KEY, access_level INT);
INSERT INTO PTRW_Access VALUES ('sa', 2), ('tester', 2), ('reports', 2), ('app_user', 2), ('price_viewer', 1), ('guest_user', 0);

CREATE TABLE PTRW_Countries (Country_id INT PRIMARY KEY, Country_name NVARCHAR(100));
INSERT INTO PTRW_Countries VALUES (1, 'Россия'), (2, 'Казахстан'), (3, 'Беларусь');

CREATE TABLE PTRW_Distributors (DISTR_Id INT PRIMARY KEY, DISTR_NAME NVARCHAR(100), Country_id INT);
INSERT INTO PTRW_Distributors VALUES
 (101, 'Дистрибутор Север', 1), (102, 'Дистрибутор Юг', 1), (103, 'Дистрибутор Урал', 1), (201, 'Дистрибутор Алматы', 2), (301, 'Дистрибутор Минск', 3);

CREATE TABLE PTRW_Customers (Cust_Id INT PRIMARY KEY, Cust_NAME NVARCHAR(100), Country_id INT);
INSERT INTO PTRW_Customers VALUES
 (501, 'ТС Пятерочка', 1), (502, 'ТС Магнит', 1), (503, 'ТС Лента', 1), (601, 'ТС Астана', 2), (701, 'ТС Корона', 3);

CREATE TABLE PTRW_Networks (Network_id INT PRIMARY KEY, GrdCode NVARCHAR(20), Network_Name NVARCHAR(100), Country_id INT);
INSERT INTO PTRW_Networks VALUES
 (11, 'GRD01', 'Сеть Гастроном', 1), (12, 'GRD02', 'Сеть Универсам', 1), (13, 'GRD03', 'Сеть У дома', 1), (21, 'GRD21', 'Сеть Степь', 2);

CREATE TABLE PTRW_Outlets (Ol_ID INT PRIMARY KEY, OL_NAME NVARCHAR(100), Cust_Id INT);
INSERT INTO PTRW_Outlets VALUES
 (9001, 'Магазин на Ленина 1', 501), (9002, 'Магазин на Мира 5', 501), (9003, 'Гипермаркет Восток', 502), (9004, 'Магазин Центральный', 503), (9101, 'Магазин Абая 10', 601);

-- Product groups (HLCode) and products; products belong to a country's assortment.
CREATE TABLE PTRW_ProductGroups (Group_id INT PRIMARY KEY, HLCode NVARCHAR(20), ProductCnName NVARCHAR(100));
INSERT INTO PTRW_ProductGroups VALUES (1, 'HL01', 'Пиво светлое'), (2, 'HL02', 'Пиво темное'), (3, 'HL03', 'Безалкогольные');

CREATE TABLE PTRW_Products (Product_id INT PRIMARY KEY, ProductCode NVARCHAR(20), ProductName NVARCHAR(100), Group_id INT, Country_id INT);
INSERT INTO PTRW_Products VALUES
 (1001, 'P1001', 'Светлое 0.5 бут', 1, 1), (1002, 'P1002', 'Светлое 0.5 банка', 1, 1), (1003, 'P1003', 'Темное 0.5 бут', 2, 1),
 (1004, 'P1004', 'Квас 1.5 ПЭТ', 3, 1), (2001, 'P2001', 'Светлое 0.5 бут (KZ)', 1, 2), (2002, 'P2002', 'Темное 0.5 бут (KZ)', 2, 2);

-- Status: 1 active, 2 cancelled. login/dlm: who changed the row and when.
CREATE TABLE PTRPrices (Id INTEGER PRIMARY KEY AUTOINCREMENT, DISTR_Id INT, Cust_Id INT, Network_id INT, Product_id INT,
 Price DECIMAL(9,2), StartDate DATETIME, EndDate DATETIME, Status INT, login NVARCHAR(128), dlm DATETIME, Country_id INT);
INSERT INTO PTRPrices (DISTR_Id, Cust_Id, Network_id, Product_id, Price, StartDate, EndDate, Status, login, dlm, Country_id) VALUES
 (101, 501, 11, 1001, 45.50, '2026-01-01', '2026-12-31', 1, 'sa', '2025-12-20', 1),
 (101, 501, 11, 1002, 48.00, '2026-01-01', '2026-12-31', 1, 'sa', '2025-12-20', 1),
 (102, 502, 12, 1003, 52.30, '2026-03-01', '2026-06-30', 1, 'sa', '2026-02-15', 1),
 (103, 503, 13, 1004, 61.90, '2026-01-01', '2026-03-31', 2, 'sa', '2026-01-10', 1),
 (201, 601, 21, 2001, 310.00, '2026-01-01', '2026-12-31', 1, 'sa', '2025-12-25', 2);

CREATE TABLE PTWPrices (Id INTEGER PRIMARY KEY AUTOINCREMENT, Cust_Id INT, Product_id INT,
 Price DECIMAL(9,2), StartDate DATETIME, EndDate DATETIME, Status INT, login NVARCHAR(128), dlm DATETIME, Country_id INT);
INSERT INTO PTWPrices (Cust_Id, Product_id, Price, StartDate, EndDate, Status, login, dlm, Country_id) VALUES
 (501, 1001, 41.00, '2026-01-01', '2026-12-31', 1, 'sa', '2025-12-20', 1),
 (502, 1002, 43.50, '2026-02-01', '2026-07-31', 1, 'sa', '2026-01-20', 1),
 (503, 1003, 47.20, '2026-01-01', '2026-12-31', 2, 'sa', '2026-01-05', 1),
 (601, 2002, 295.00, '2026-01-01', '2026-12-31', 1, 'sa', '2025-12-25', 2);

CREATE TABLE RegularDiscounts (Id INTEGER PRIMARY KEY AUTOINCREMENT, Cust_Id INT, Ol_ID INT,
 PercentD DECIMAL(9,2), StartDate DATETIME, EndDate DATETIME, Status INT, login NVARCHAR(128), dlm DATETIME, Country_id INT);
INSERT INTO RegularDiscounts (Cust_Id, Ol_ID, PercentD, StartDate, EndDate, Status, login, dlm, Country_id) VALUES
 (501, 9001, 3.00, '2026-01-01', '2026-12-31', 1, 'sa', '2025-12-20', 1),
 (501, 9002, 2.50, '2026-01-01', '2026-06-30', 1, 'sa', '2025-12-20', 1),
 (502, 9003, 4.00, '2026-04-01', '2026-12-31', 1, 'sa', '2026-03-25', 1),
 (601, 9101, 1.50, '2026-01-01', '2026-12-31', 1, 'sa', '2025-12-25', 2);

CREATE TABLE RegularDiscountsNet (Id INTEGER PRIMARY KEY AUTOINCREMENT, Cust_Id INT, Network_id INT,
 PercentD DECIMAL(9,2), StartDate DATETIME, EndDate DATETIME, Status INT, login NVARCHAR(128), dlm DATETIME, Country_id INT);
INSERT INTO RegularDiscountsNet (Cust_Id, Network_id, PercentD, StartDate, EndDate, Status, login, dlm, Country_id) VALUES
 (501, 11, 5.00, '2026-01-01', '2026-12-31', 1, 'sa', '2025-12-20', 1),
 (502, 12, 4.50, '2026-01-01', '2026-12-31', 1, 'sa', '2025-12-20', 1),
 (503, 13, 6.00, '2026-02-01', '2026-05-31', 2, 'sa', '2026-01-25', 1);

CREATE TABLE PromoDiscounts (Id INTEGER PRIMARY KEY AUTOINCREMENT, Cust_Id INT, Product_id INT,
 PercentD DECIMAL(9,2), StartDate DATETIME, EndDate DATETIME, NomerPS NVARCHAR(50), NamePS NVARCHAR(200),
 Status INT, login NVARCHAR(128), dlm DATETIME, Country_id INT);
INSERT INTO PromoDiscounts (Cust_Id, Product_id, PercentD, StartDate, EndDate, NomerPS, NamePS, Status, login, dlm, Country_id) VALUES
 (501, 1001, 10.00, '2026-05-01', '2026-05-31', 'PS-101', 'Майская акция', 1, 'sa', '2026-04-20', 1),
 (502, 1003, 15.00, '2026-06-01', '2026-06-15', 'PS-102', 'Летний старт', 1, 'sa', '2026-05-20', 1),
 (503, 1004, 7.50, '2026-07-01', '2026-07-31', 'PS-103', 'Квас-неделя', 1, 'sa', '2026-06-20', 1);

CREATE TABLE PromoDiscountsNet (Id INTEGER PRIMARY KEY AUTOINCREMENT, DISTR_Id INT, Cust_Id INT, Network_id INT, Group_id INT,
 PercentD DECIMAL(9,2), StartDate DATETIME, EndDate DATETIME, Status INT, login NVARCHAR(128), dlm DATETIME, Country_id INT);
INSERT INTO PromoDiscountsNet (DISTR_Id, Cust_Id, Network_id, Group_id, PercentD, StartDate, EndDate, Status, login, dlm, Country_id) VALUES
 (101, 501, 11, 1, 8.00, '2026-05-01', '2026-05-31', 1, 'sa', '2026-04-20', 1),
 (102, 502, 12, 2, 12.00, '2026-06-01', '2026-06-30', 1, 'sa', '2026-05-20', 1),
 (201, 601, 21, 1, 5.00, '2026-03-01', '2026-03-31', 1, 'sa', '2026-02-20', 2);

-- Staging tables that dbo.spgetGlobalTable hands out, one per price type: the import columns as the file
-- gave them (filled by SqlBulkCopy in column order), ErrorMessage set by the import procedure, then the
-- values it resolved (_x columns).
CREATE TABLE PTRW_Import_PTRPrices (DISTR_Id NVARCHAR(100), Cust_Id NVARCHAR(100), GrdCode NVARCHAR(100), HLCode NVARCHAR(100),
 ProductCode NVARCHAR(100), Price NVARCHAR(100), StartDate NVARCHAR(100), EndDate NVARCHAR(100), ErrorMessage NVARCHAR(1000),
 _distr INT, _cust INT, _net INT, _prod INT, _country INT, _val FLOAT, _sd DATETIME, _ed DATETIME);
CREATE TABLE PTRW_Import_PTWPrices (Cust_Id NVARCHAR(100), HLCode NVARCHAR(100), ProductCode NVARCHAR(100), Price NVARCHAR(100),
 StartDate NVARCHAR(100), EndDate NVARCHAR(100), ErrorMessage NVARCHAR(1000),
 _cust INT, _prod INT, _country INT, _val FLOAT, _sd DATETIME, _ed DATETIME);
CREATE TABLE PTRW_Import_RegularDiscounts (Cust_Id NVARCHAR(100), Ol_ID NVARCHAR(100), PercentD NVARCHAR(100),
 StartDate NVARCHAR(100), EndDate NVARCHAR(100), ErrorMessage NVARCHAR(1000),
 _cust INT, _ol INT, _country INT, _val FLOAT, _sd DATETIME, _ed DATETIME);
CREATE TABLE PTRW_Import_RegularDiscountsNet (Cust_Id NVARCHAR(100), GrdCode NVARCHAR(100), PercentD NVARCHAR(100),
 StartDate NVARCHAR(100), EndDate NVARCHAR(100), ErrorMessage NVARCHAR(1000),
 _cust INT, _net INT, _country INT, _val FLOAT, _sd DATETIME, _ed DATETIME);
CREATE TABLE PTRW_Import_PromoDiscounts (Cust_Id NVARCHAR(100), Cust_NAME NVARCHAR(200), ProductCode NVARCHAR(100), ProductName NVARCHAR(200),
 PercentD NVARCHAR(100), StartDate NVARCHAR(100), EndDate NVARCHAR(100), NomerPS NVARCHAR(100), NamePS NVARCHAR(200), ErrorMessage NVARCHAR(1000),
 _cust INT, _prod INT, _country INT, _val FLOAT, _sd DATETIME, _ed DATETIME);
CREATE TABLE PTRW_Import_PromoDiscountsNet (DISTR_Id NVARCHAR(100), Cust_Id NVARCHAR(100), GrdCode NVARCHAR(100), HLCode NVARCHAR(100),
 PercentD NVARCHAR(100), StartDate NVARCHAR(100), EndDate NVARCHAR(100), ErrorMessage NVARCHAR(1000),
 _distr INT, _cust INT, _net INT, _grp INT, _country INT, _val FLOAT, _sd DATETIME, _ed DATETIME);

-- Every price and discount row in one shape, Type_id being the id of its type in typeimportprices; the
-- view and change procedures read it.
CREATE VIEW PTRW_AllRows AS
SELECT 1 AS Type_id, p.Id, p.DISTR_Id, d.DISTR_NAME, p.Cust_Id, c.Cust_NAME, p.Network_id, n.GrdCode, n.Network_Name,
       g.Group_id, g.HLCode, g.ProductCnName, p.Product_id, pr.ProductCode, pr.ProductName, NULL AS Ol_ID, NULL AS OL_NAME,
       p.Price, NULL AS PercentD, p.StartDate, p.EndDate, p.Status, NULL AS NomerPS, NULL AS NamePS, p.login, p.dlm || '' AS dlm,
       p.Country_id, co.Country_name
  FROM PTRPrices p
  LEFT JOIN PTRW_Distributors d ON d.DISTR_Id = p.DISTR_Id
  LEFT JOIN PTRW_Customers c ON c.Cust_Id = p.Cust_Id
  LEFT JOIN PTRW_Networks n ON n.Network_id = p.Network_id
  LEFT JOIN PTRW_Products pr ON pr.Product_id = p.Product_id
  LEFT JOIN PTRW_ProductGroups g ON g.Group_id = pr.Group_id
  LEFT JOIN PTRW_Countries co ON co.Country_id = p.Country_id
UNION ALL
SELECT 2, p.Id, NULL, NULL, p.Cust_Id, c.Cust_NAME, NULL, NULL, NULL, g.Group_id, g.HLCode, g.ProductCnName, p.Product_id,
       pr.ProductCode, pr.ProductName, NULL, NULL, p.Price, NULL, p.StartDate, p.EndDate, p.Status, NULL, NULL, p.login, p.dlm || '',
       p.Country_id, co.Country_name
  FROM PTWPrices p
  LEFT JOIN PTRW_Customers c ON c.Cust_Id = p.Cust_Id
  LEFT JOIN PTRW_Products pr ON pr.Product_id = p.Product_id
  LEFT JOIN PTRW_ProductGroups g ON g.Group_id = pr.Group_id
  LEFT JOIN PTRW_Countries co ON co.Country_id = p.Country_id
UNION ALL
SELECT 3, p.Id, NULL, NULL, p.Cust_Id, c.Cust_NAME, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, p.Ol_ID, o.OL_NAME,
       NULL, p.PercentD, p.StartDate, p.EndDate, p.Status, NULL, NULL, p.login, p.dlm || '', p.Country_id, co.Country_name
  FROM RegularDiscounts p
  LEFT JOIN PTRW_Customers c ON c.Cust_Id = p.Cust_Id
  LEFT JOIN PTRW_Outlets o ON o.Ol_ID = p.Ol_ID
  LEFT JOIN PTRW_Countries co ON co.Country_id = p.Country_id
UNION ALL
SELECT 4, p.Id, NULL, NULL, p.Cust_Id, c.Cust_NAME, p.Network_id, n.GrdCode, n.Network_Name, NULL, NULL, NULL, NULL, NULL, NULL,
       NULL, NULL, NULL, p.PercentD, p.StartDate, p.EndDate, p.Status, NULL, NULL, p.login, p.dlm || '', p.Country_id, co.Country_name
  FROM RegularDiscountsNet p
  LEFT JOIN PTRW_Customers c ON c.Cust_Id = p.Cust_Id
  LEFT JOIN PTRW_Networks n ON n.Network_id = p.Network_id
  LEFT JOIN PTRW_Countries co ON co.Country_id = p.Country_id
UNION ALL
SELECT 5, p.Id, NULL, NULL, p.Cust_Id, c.Cust_NAME, NULL, NULL, NULL, g.Group_id, g.HLCode, g.ProductCnName, p.Product_id,
       pr.ProductCode, pr.ProductName, NULL, NULL, NULL, p.PercentD, p.StartDate, p.EndDate, p.Status, p.NomerPS, p.NamePS, p.login,
       p.dlm || '', p.Country_id, co.Country_name
  FROM PromoDiscounts p
  LEFT JOIN PTRW_Customers c ON c.Cust_Id = p.Cust_Id
  LEFT JOIN PTRW_Products pr ON pr.Product_id = p.Product_id
  LEFT JOIN PTRW_ProductGroups g ON g.Group_id = pr.Group_id
  LEFT JOIN PTRW_Countries co ON co.Country_id = p.Country_id
UNION ALL
SELECT 6, p.Id, p.DISTR_Id, d.DISTR_NAME, p.Cust_Id, c.Cust_NAME, p.Network_id, n.GrdCode, n.Network_Name, g.Group_id, g.HLCode,
       g.ProductCnName, NULL, NULL, NULL, NULL, NULL, NULL, p.PercentD, p.StartDate, p.EndDate, p.Status, NULL, NULL, p.login,
       p.dlm || '', p.Country_id, co.Country_name
  FROM PromoDiscountsNet p
  LEFT JOIN PTRW_Distributors d ON d.DISTR_Id = p.DISTR_Id
  LEFT JOIN PTRW_Customers c ON c.Cust_Id = p.Cust_Id
  LEFT JOIN PTRW_Networks n ON n.Network_id = p.Network_id
  LEFT JOIN PTRW_ProductGroups g ON g.Group_id = p.Group_id
  LEFT JOIN PTRW_Countries co ON co.Country_id = p.Country_id;
