-- EVDATRA realization report (part 029): KPIs by channel and staff type with their descriptions, outlet visits with their
-- KPI done or not, and the monthly execution computed from the visits (January and February 2024 computed; March waits for
-- spSW_ReCalculateData). Regions differ in outlets, visits and done shares.
CREATE TABLE EVDATRA_KPI (KPI_ID int PRIMARY KEY, Standart nvarchar(50), KPIName nvarchar(100), ChanelType_ID int, Is_Merch bit,
 IS_OffTradeAchivements bit, Description nvarchar(200));
INSERT INTO EVDATRA_KPI VALUES
 (1, 'BSM', 'BSM', 2, 1, 1, 'Ассортимент BSM на полке'), (2, 'BSM', 'Полка BSM', 2, 1, 1, 'Доля полки BSM не ниже стандарта'),
 (3, 'SD', 'Холодильник SD', 2, 1, 1, 'Холодильник заполнен по планограмме'), (4, 'SD', 'Ценник', 2, 0, 0, 'Ценник на каждом SKU'),
 (5, 'BSM', 'Меню', 1, 0, 0, 'Продукция в меню заведения'), (6, 'SD', 'Кранов SD', 1, 1, 1, 'Кранов с продукцией не меньше стандарта'),
 (7, 'SD', 'Промо-стойка', 1, 1, 0, 'Промо-стойка на видном месте');

CREATE TABLE EVDATRA_Visit (Visit_ID integer PRIMARY KEY, Region_id int, OL_id int, VisitDate date, KPI_ID int, Done bit);
WITH RECURSIVE n(i) AS (SELECT 0 UNION ALL SELECT i + 1 FROM n WHERE i < 251)
INSERT INTO EVDATRA_Visit (Region_id, OL_id, VisitDate, KPI_ID, Done)
SELECT r.Territory_id, r.Territory_id * 10 + (i % (r.Territory_id % 4 + 2)), date('2024-01-05', '+' || (i / 84) || ' months', '+' || ((i / 7) % 4 * 7) || ' days'),
 i % 7 + 1, CASE WHEN (i * 5 + r.Territory_id * (i / 84 + 1)) % (i % 7 + 3) < 2 THEN 0 ELSE 1 END
FROM n, DW_Territory AS r WHERE r.Level = 3 AND i % (r.Territory_id % 5 + 2) <> 1;

CREATE TABLE EVDATRA_Execution (MonthID int, Region_id int, KPI_ID int, TTCount int, VisitsCount int, DoneCount int);
INSERT INTO EVDATRA_Execution
SELECT CAST(strftime('%Y%m', VisitDate) AS int), Region_id, KPI_ID, COUNT(DISTINCT OL_id), COUNT(*), SUM(Done)
FROM EVDATRA_Visit WHERE VisitDate < '2024-03-01' GROUP BY 1, Region_id, KPI_ID;

-- Recommended prices of the products and the shelf prices found at every other visit.
CREATE TABLE EVDATRA_Product (Product_ID int PRIMARY KEY, ProductName nvarchar(100), RecommendedPrice decimal(10,2));
INSERT INTO EVDATRA_Product VALUES (1, 'Пиво светлое 0,5', 89.90), (2, 'Пиво темное 0,5', 99.90), (3, 'Квас 1,5', 79.00);
CREATE TABLE EVDATRA_PriceCheck (Visit_ID int, Product_ID int, RealPrice decimal(10,2));
INSERT INTO EVDATRA_PriceCheck
SELECT v.Visit_ID, p.Product_ID, ROUND(p.RecommendedPrice * (0.9 + ((v.Visit_ID * 3 + p.Product_ID + v.Region_id) % 5) * 0.05), 2)
FROM EVDATRA_Visit AS v, EVDATRA_Product AS p WHERE (v.Visit_ID + p.Product_ID) % 2 = 0;
