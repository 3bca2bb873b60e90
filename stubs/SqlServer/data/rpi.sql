-- RPI module (part 035): territory, staff, outlet kinds, SKUs, aim types, users, cascaded aims and outlets' monthly price checks.
-- Status: 2 active, 9 closed. Reuses tblSupervisors (Supervisor_id, Supervisor_name, DSM_id) and SV_RM (RM_id, RM_Name) of svreports.sql.
CREATE TABLE tblCountry (Country_id INT PRIMARY KEY, Country_name NVARCHAR(50), CurrencyID INT, VAT DECIMAL(5,2), Status TINYINT, DLM DATETIME, ULM NVARCHAR(50));
INSERT INTO tblCountry VALUES (1, 'Россия', 1, 20, 2, '2026-01-10', 'sa'), (2, 'Казахстан', 2, 12, 2, '2026-01-10', 'sa'), (3, 'Беларусь', 3, 20, 9, '2026-02-01', 'sa');

CREATE TABLE tblRegions (Region_Id INT PRIMARY KEY, Region_name NVARCHAR(50), Country_Id INT, RM_Id INT, Status TINYINT, DLM DATETIME, ULM NVARCHAR(50));
INSERT INTO tblRegions VALUES (1, 'Центр', 1, 401, 2, '2026-01-10', 'sa'), (2, 'Юг', 1, 402, 2, '2026-01-10', 'sa'),
 (3, 'Алматинский', 2, 402, 2, '2026-01-10', 'sa'), (4, 'Северо-Запад', 1, 401, 9, '2026-03-01', 'sa');

CREATE TABLE tblDistricts (District_Id INT PRIMARY KEY, District_name NVARCHAR(50), Region_Id INT, Status TINYINT, DLM DATETIME, ULM NVARCHAR(50));
INSERT INTO tblDistricts VALUES (11, 'Московская обл.', 1, 2, '2026-01-10', 'sa'), (12, 'Тульская обл.', 1, 2, '2026-01-10', 'sa'),
 (21, 'Краснодарский край', 2, 2, '2026-01-10', 'sa'), (31, 'Алматинская обл.', 3, 2, '2026-01-10', 'sa');

CREATE TABLE tblCities (City_Id INT PRIMARY KEY, City_name NVARCHAR(50), City_shortname NVARCHAR(10), District_Id INT, CntArea_id INT, Settlement_id INT, Population_id INT, Status TINYINT, DLM DATETIME, ULM NVARCHAR(50));
INSERT INTO tblCities VALUES (111, 'Подольск', 'ПДЛ', 11, 1, 1, 2, 2, '2026-01-10', 'sa'), (112, 'Химки', 'ХМК', 11, 1, 2, 2, 2, '2026-01-10', 'sa'),
 (121, 'Тула', 'ТУЛ', 12, 2, 1, 3, 2, '2026-01-10', 'sa'), (211, 'Сочи', 'СОЧ', 21, 3, 1, 3, 2, '2026-01-10', 'sa'),
 (212, 'Краснодар', 'КРД', 21, 3, 1, 3, 2, '2026-01-10', 'sa'), (311, 'Алматы', 'АЛА', 31, 4, 1, 3, 2, '2026-01-10', 'sa');

CREATE TABLE tblSettlements (Settlement_id INT PRIMARY KEY, Settlement NVARCHAR(50), Status TINYINT);
INSERT INTO tblSettlements VALUES (1, 'Город', 2), (2, 'Пригород', 2), (3, 'Село', 2), (4, 'Посёлок городского типа', 9);

CREATE TABLE tblAreas (Area_id INT PRIMARY KEY, Area_name NVARCHAR(50), City_id INT);
INSERT INTO tblAreas VALUES (1, 'Центральный', 111), (2, 'Левобережный', 112), (3, 'Советский', 121), (4, 'Хостинский', 211), (5, 'Западный', 212);

CREATE TABLE tblDSM (DSM_Id INT PRIMARY KEY, RM_Id INT, DSM_Name NVARCHAR(50), Pass NVARCHAR(20), Email NVARCHAR(50), ChanelType_Id INT, Status TINYINT, DLM DATETIME, ULM NVARCHAR(50));
INSERT INTO tblDSM VALUES (301, 401, 'Гусев Д.С.', 'x', 'gusev@example.org', 1, 2, '2026-01-10', 'sa'), (302, 402, 'Жуков Д.С.', 'x', 'zhukov@example.org', 1, 2, '2026-01-10', 'sa'),
 (303, 401, 'Кротов Д.С.', 'x', 'krotov@example.org', 2, 2, '2026-01-10', 'sa'), (304, 402, 'Лунин Д.С.', 'x', 'lunin@example.org', 2, 9, '2026-01-10', 'sa');

-- Aim types (KPI): 1 is the recommended retail price (RPC) that the POC report compares shelf prices with.
CREATE TABLE DW_RPI_KPI (RPI_KPI_ID INT PRIMARY KEY, KPIName NVARCHAR(50), Status TINYINT);
INSERT INTO DW_RPI_KPI VALUES (1, 'Рекомендованная розничная цена', 2), (2, 'Наценка сети (%)', 2), (3, 'Доля полки (%)', 2), (4, 'Цена закупки', 9);

CREATE TABLE tblProductCombine (ProductCn_Id INT PRIMARY KEY, ProductCnName NVARCHAR(100), ProductCnShortName NVARCHAR(30), isBaseSKU BIT, Status TINYINT, DLM DATETIME, ULM NVARCHAR(50));
INSERT INTO tblProductCombine VALUES (1001, 'Пиво светлое 0,5 л стекло', 'Светлое 0,5', 1, 2, '2026-01-10', 'sa'), (1002, 'Пиво светлое 1,5 л ПЭТ', 'Светлое 1,5', 1, 2, '2026-01-10', 'sa'),
 (1003, 'Пиво тёмное 0,45 л банка', 'Тёмное 0,45', 0, 2, '2026-01-10', 'sa'), (1004, 'Квас 1 л ПЭТ', 'Квас 1,0', 0, 2, '2026-01-10', 'sa'), (1005, 'Сидр 0,33 л стекло', 'Сидр 0,33', 0, 9, '2026-01-10', 'sa');

CREATE TABLE tblOutletGroups (OLGroup_id INT PRIMARY KEY, OLGroup_name NVARCHAR(50), Status TINYINT, DLM DATETIME);
INSERT INTO tblOutletGroups VALUES (1, 'Розница', 2, '2026-01-10'), (2, 'HoReCa', 2, '2026-01-10'), (3, 'Сети', 2, '2026-01-10'), (4, 'Опт', 9, '2026-01-10');

CREATE TABLE tblOutletTypes (OLtype_id INT PRIMARY KEY, OLtype_name NVARCHAR(50), OLGroup_id INT, Status TINYINT, DLM DATETIME);
INSERT INTO tblOutletTypes VALUES (1, 'Магазин', 1, 2, '2026-01-10'), (2, 'Киоск', 1, 2, '2026-01-10'), (3, 'Бар', 2, 2, '2026-01-10'), (4, 'Гипермаркет', 3, 2, '2026-01-10'), (5, 'Склад', 4, 9, '2026-01-10');

CREATE TABLE tblOutletSubTypes (OLSubType_id INT PRIMARY KEY, OLtype_id INT, OLSubTypeName NVARCHAR(50), Status TINYINT, DLM DATETIME);
INSERT INTO tblOutletSubTypes VALUES (11, 1, 'Супермаркет', 2, '2026-01-10'), (12, 1, 'Минимаркет', 2, '2026-01-10'), (21, 2, 'Павильон', 2, '2026-01-10'),
 (31, 3, 'Пивной бар', 2, '2026-01-10'), (41, 4, 'Гипермаркет сети', 2, '2026-01-10'), (51, 5, 'Оптовый склад', 9, '2026-01-10');

CREATE TABLE tblGlobalLookup (TableName NVARCHAR(50), FieldName NVARCHAR(50), LKey BIGINT, LValue NVARCHAR(100), Notes NVARCHAR(100), Status TINYINT, DLM DATETIME);
INSERT INTO tblGlobalLookup VALUES ('tblOutlets', 'Proximity', 1, 'Близко', NULL, 2, '2026-01-10'), ('tblOutlets', 'Proximity', 2, 'Далеко', NULL, 2, '2026-01-10'),
 ('DW_RPI_Aim', 'Status', 2, 'Действует', NULL, 2, '2026-01-10'), ('DW_RPI_Aim', 'Status', 9, 'Удалена', NULL, 2, '2026-01-10'),
 ('tblProductCombine', 'isBaseSKU', 1, 'Базовый SKU', NULL, 2, '2026-01-10'), ('tblOutlets', 'Proximity', 3, 'Очень далеко', 'не используется', 9, '2026-01-10');

CREATE TABLE tblMerchandisers (Merch_id INT PRIMARY KEY, MerchName NVARCHAR(50), Supervisor_id INT, Status TINYINT);
INSERT INTO tblMerchandisers VALUES (101, 'Григорьев М.1', 201, 2), (102, 'Дмитриев М.1', 201, 2), (103, 'Егорова М.1', 202, 2), (105, 'Зуев М.1', 203, 2), (107, 'Кириллов М.1', 203, 9);

CREATE TABLE tblRoutes (Route_id INT PRIMARY KEY, RouteName NVARCHAR(50), Merch_id INT, City_id INT, isOrdered BIT, Status TINYINT);
INSERT INTO tblRoutes VALUES (1, 'Маршрут Подольск', 101, 111, 1, 2), (2, 'Маршрут Химки', 102, 112, 1, 2), (3, 'Маршрут Тула', 103, 121, 0, 2),
 (4, 'Маршрут Сочи', 105, 211, 1, 2), (5, 'Маршрут Подольск', 102, 111, 0, 2);

-- Users of the reports and their level (1 highest).
CREATE TABLE DW_URM_User (User_ID INT PRIMARY KEY, Login NVARCHAR(128), UserLevel INT);
INSERT INTO DW_URM_User VALUES (1, 'sa', 1), (2, 'app_user', 2), (3, 'rpi_viewer', 3), (4, 'tester', 2), (5, 'reports', 2);

CREATE TABLE RPI_Outlets (OL_id BIGINT PRIMARY KEY, OLName NVARCHAR(100), OLSubType_id INT, City_id INT, Area_id INT, Route_id INT, Status TINYINT);
INSERT INTO RPI_Outlets VALUES (7001, 'Продукты у дома', 12, 111, 1, 1, 2), (7002, 'Гастроном №3', 11, 111, 1, 5, 2), (7003, 'Киоск на остановке', 21, 112, 2, 2, 2),
 (7004, 'Универсам Тула', 11, 121, 3, 3, 2), (7005, 'Бар Волна', 31, 211, 4, 4, 2), (7006, 'Гипермаркет Юг', 41, 212, 5, 4, 2);

-- Shelf (PTC) and purchase (PTP) prices found in an outlet in a month, and its sales per person-day.
CREATE TABLE RPI_PriceChecks (OL_id BIGINT, ProductCn_Id INT, ReportMonth DATETIME, PTC DECIMAL(10,2), PTP DECIMAL(10,2), SalesDAL DECIMAL(10,2));
INSERT INTO RPI_PriceChecks VALUES
 (7001, 1001, '2026-10-01', 84, 62, 12.5), (7001, 1001, '2026-11-01', 95, 63, 11.0), (7001, 1002, '2026-11-01', 149, 110, 6.0),
 (7002, 1001, '2026-10-01', 86, 61, 20.0), (7002, 1001, '2026-11-01', 79, 61, 24.0), (7002, 1003, '2026-11-01', 99, 70, 4.5),
 (7003, 1001, '2026-11-01', 88, 64, 8.0), (7003, 1002, '2026-11-01', 175, 112, 3.0),
 (7004, 1001, '2026-10-01', 90, 66, 15.0), (7004, 1001, '2026-11-01', 84, 66, 16.0), (7004, 1002, '2026-11-01', 150, 111, 7.0),
 (7005, 1002, '2026-11-01', 190, 115, 2.0), (7006, 1002, '2026-10-01', 145, 108, 40.0), (7006, 1002, '2026-11-01', 139, 108, 44.0);

-- Cascaded aims. Territory, staff and outlet ids of -1 (or NULL) mean any; a NULL date is an open period border.
CREATE TABLE DW_RPI_Aim (RPI_Aim_ID INTEGER PRIMARY KEY, DateAdded DATETIME, DateStartPeriod DATETIME, DateApproveStartPeriod DATETIME, isStartDateApproved BIT,
 DateEndPeriod DATETIME, DateApproveEndPeriod DATETIME, isEndDateApproved BIT, CreatedUser_ID INT, ApprovedUser_ID INT, Region_ID INT, District_ID INT, City_ID INT,
 DSM_ID INT, Supervisor_ID INT, Settlement_ID INT, Proximity_ID INT, ProductCn_ID INT, isFocused BIT, OLType_ID INT, OLSubType_ID INT, OLGroup_ID INT,
 RPI_KPI_ID INT, KPIValue NVARCHAR(50), DeviationPercent DECIMAL(18,2), Status TINYINT, DLM DATETIME, ULM NVARCHAR(50));
INSERT INTO DW_RPI_Aim VALUES
 (1, '2026-01-15', '2026-02-01', '2026-01-20', 1, NULL, NULL, 0, 1, 1, 1, -1, -1, -1, -1, -1, -1, 1001, 1, -1, -1, -1, 1, '85', 5, 2, '2026-01-20', 'sa'),
 (2, '2026-01-15', '2026-02-01', '2026-01-20', 1, '2027-01-31', NULL, 0, 1, 1, -1, -1, -1, -1, -1, -1, -1, 1002, 0, -1, -1, -1, 1, '150', 10, 2, '2026-01-20', 'sa'),
 (3, '2026-03-01', '2026-04-01', NULL, 0, '2026-12-31', NULL, 0, 2, NULL, 2, 21, -1, 302, -1, -1, -1, 1001, 0, 1, -1, -1, 2, '30', 0, 2, '2026-03-01', 'app_user'),
 (4, '2026-05-01', '2026-06-01', NULL, 0, NULL, NULL, 0, 2, NULL, 1, 12, 121, -1, -1, 1, -1, 1003, 1, -1, -1, 1, 1, '105', 7.5, 2, '2026-05-01', 'app_user'),
 (5, '2026-05-01', '2026-06-01', NULL, 0, NULL, NULL, 0, 2, NULL, 1, -1, -1, -1, -1, -1, -1, 1004, 0, -1, -1, -1, 3, '25', 0, 9, '2026-06-10', 'app_user');

-- The aims as the aim procedures return them: names of the ids, the base-SKU flag and the territory shown as names (any = 'Все').
CREATE VIEW RPI_AimList AS
SELECT a.RPI_Aim_ID, a.DateAdded, a.DateStartPeriod, a.DateApproveStartPeriod, a.isStartDateApproved, a.DateEndPeriod, a.DateApproveEndPeriod, a.isEndDateApproved,
       a.CreatedUser_ID, a.ApprovedUser_ID, a.Region_ID, a.District_ID, a.City_ID, k.KPIName, a.DSM_ID, a.Supervisor_ID, a.Settlement_ID, st.Settlement,
       a.Proximity_ID, a.ProductCn_ID, a.isFocused, a.OLType_ID, a.OLSubType_ID, a.OLGroup_ID, a.RPI_KPI_ID, a.KPIValue, a.DeviationPercent,
       p.ProductCnName, p.ProductCnShortName, a.Status, a.DLM, a.ULM, g.OLGroup_name, t.OLtype_name, s.OLSubTypeName, d.DSM_Name, sv.Supervisor_name,
       px.LValue AS Proximity_Name, a.DeviationPercent AS Deviation, p.isBaseSKU,
       IFNULL(r.Region_name, 'Все') AS ComposedRegionName, IFNULL(ds.District_name, 'Все') AS ComposedDistrictName, IFNULL(c.City_name, 'Все') AS ComposedCityName
  FROM DW_RPI_Aim a
  JOIN DW_RPI_KPI k ON k.RPI_KPI_ID = a.RPI_KPI_ID
  JOIN tblProductCombine p ON p.ProductCn_Id = a.ProductCn_ID
  LEFT JOIN tblSettlements st ON st.Settlement_id = a.Settlement_ID
  LEFT JOIN tblOutletGroups g ON g.OLGroup_id = a.OLGroup_ID
  LEFT JOIN tblOutletTypes t ON t.OLtype_id = a.OLType_ID
  LEFT JOIN tblOutletSubTypes s ON s.OLSubType_id = a.OLSubType_ID
  LEFT JOIN tblDSM d ON d.DSM_Id = a.DSM_ID
  LEFT JOIN tblSupervisors sv ON sv.Supervisor_id = a.Supervisor_ID
  LEFT JOIN tblGlobalLookup px ON px.TableName = 'tblOutlets' AND px.FieldName = 'Proximity' AND px.LKey = a.Proximity_ID
  LEFT JOIN tblRegions r ON r.Region_Id = a.Region_ID
  LEFT JOIN tblDistricts ds ON ds.District_Id = a.District_ID
  LEFT JOIN tblCities c ON c.City_Id = a.City_ID
 WHERE a.Status = 2;

-- Outlets' price checks with the previous month's check and the RPC aim in force for the outlet (aim type 1, the most specific
-- territory first): the price matches when it deviates from the RPC by no more than the aim's DeviationPercent.
CREATE VIEW RPI_POCList AS
SELECT x.*, CASE WHEN x.RPTC IS NOT NULL AND abs(x.PTC - x.RPTC) * 100 <= x.RPTC * x.Deviation THEN 1 ELSE 0 END AS IsPriceMatchForRPTC
  FROM (SELECT o.OL_id, o.OLName, o.OLSubType_id AS OLSubType_Id, st.OLSubTypeName, pc.ProductCn_Id AS Product_Id, p.ProductCnName AS ProductName,
               pc.PTC, pc.PTP, o.Area_id AS Area_Id, ar.Area_name, c.City_Id, c.City_name, d.District_Id, d.District_name, r.Region_Id, r.Region_name,
               a.RPI_Aim_ID, CAST(a.KPIValue AS REAL) AS RPTC, IFNULL(a.DeviationPercent, 0) AS Deviation,
               pp.PTC AS PTCPreviousPeriod, pp.PTP AS PTPPreviousPeriod,
               CASE WHEN pp.PTC IS NOT NULL AND pc.PTC < pp.PTC THEN 1 ELSE 0 END AS HasPriceBeenCut, pc.ReportMonth,
               round((pc.PTC - pc.PTP) * 100.0 / pc.PTP, 2) AS CurrentMarkup,
               round((pp.PTC - pp.PTP) * 100.0 / pp.PTP, 2) AS PreviousMarkup, pc.SalesDAL AS TotalSalesDAL,
               (SELECT round(avg((q.PTC - q.PTP) * 100.0 / q.PTP), 2) FROM RPI_PriceChecks q WHERE q.OL_id = pc.OL_id AND q.ReportMonth = pc.ReportMonth) AS OutletMarkup,
               m.Merch_id AS Merch_Id, m.MerchName, sv.Supervisor_id AS Supervisor_Id, sv.Supervisor_name, ds.DSM_Id, ds.DSM_Name, rm.RM_id AS RM_Id, rm.RM_Name,
               rt.Route_id AS Route_Id, rt.RouteName
          FROM RPI_PriceChecks pc
          JOIN RPI_Outlets o ON o.OL_id = pc.OL_id
          JOIN tblProductCombine p ON p.ProductCn_Id = pc.ProductCn_Id
          JOIN tblOutletSubTypes st ON st.OLSubType_id = o.OLSubType_id
          JOIN tblOutletTypes ot ON ot.OLtype_id = st.OLtype_id
          JOIN tblCities c ON c.City_Id = o.City_id
          JOIN tblDistricts d ON d.District_Id = c.District_Id
          JOIN tblRegions r ON r.Region_Id = d.Region_Id
          LEFT JOIN tblAreas ar ON ar.Area_id = o.Area_id
          LEFT JOIN RPI_PriceChecks pp ON pp.OL_id = pc.OL_id AND pp.ProductCn_Id = pc.ProductCn_Id AND date(pp.ReportMonth) = date(pc.ReportMonth, '-1 month')
          LEFT JOIN tblRoutes rt ON rt.Route_id = o.Route_id
          LEFT JOIN tblMerchandisers m ON m.Merch_id = rt.Merch_id
          LEFT JOIN tblSupervisors sv ON sv.Supervisor_id = m.Supervisor_id
          LEFT JOIN tblDSM ds ON ds.DSM_Id = sv.DSM_id
          LEFT JOIN SV_RM rm ON rm.RM_id = ds.RM_Id
          LEFT JOIN DW_RPI_Aim a ON a.RPI_Aim_ID = (
               SELECT b.RPI_Aim_ID FROM DW_RPI_Aim b
                WHERE b.Status = 2 AND b.RPI_KPI_ID = 1 AND b.ProductCn_ID = pc.ProductCn_Id
                  AND (IFNULL(b.Region_ID, -1) < 0 OR b.Region_ID = r.Region_Id) AND (IFNULL(b.District_ID, -1) < 0 OR b.District_ID = d.District_Id)
                  AND (IFNULL(b.City_ID, -1) < 0 OR b.City_ID = c.City_Id) AND (IFNULL(b.OLGroup_ID, -1) < 0 OR b.OLGroup_ID = ot.OLGroup_id)
                  AND (IFNULL(b.OLType_ID, -1) < 0 OR b.OLType_ID = ot.OLtype_id) AND (IFNULL(b.OLSubType_ID, -1) < 0 OR b.OLSubType_ID = o.OLSubType_id)
                  AND (b.DateStartPeriod IS NULL OR date(b.DateStartPeriod) <= date(pc.ReportMonth, '+1 month', '-1 day'))
                  AND (b.DateEndPeriod IS NULL OR date(b.DateEndPeriod) >= date(pc.ReportMonth))
                ORDER BY (IFNULL(b.City_ID, -1) >= 0) DESC, (IFNULL(b.District_ID, -1) >= 0) DESC, (IFNULL(b.Region_ID, -1) >= 0) DESC, b.RPI_Aim_ID DESC
                LIMIT 1)) x;
