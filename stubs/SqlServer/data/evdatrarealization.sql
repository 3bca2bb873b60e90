-- EVDATRA realization report (part 029): KPIs by channel and staff type, outlet visits with their KPI done or not, and the
-- monthly execution computed from the visits (January and February 2024 computed; March waits for spSW_ReCalculateData).
CREATE TABLE EVDATRA_KPI (KPI_ID int PRIMARY KEY, Standart nvarchar(50), KPIName nvarchar(100), ChanelType_ID int, Is_Merch bit,
 IS_OffTradeAchivements bit);
INSERT INTO EVDATRA_KPI VALUES
 (1, 'BSM', 'BSM', 2, 1, 1), (2, 'BSM', 'Полка BSM', 2, 1, 1), (3, 'SD', 'Холодильник SD', 2, 1, 1), (4, 'SD', 'Ценник', 2, 0, 0),
 (5, 'BSM', 'Меню', 1, 0, 0), (6, 'SD', 'Кранов SD', 1, 1, 1), (7, 'SD', 'Промо-стойка', 1, 1, 0);

CREATE TABLE EVDATRA_Visit (Visit_ID integer PRIMARY KEY, Region_id int, OL_id int, VisitDate date, KPI_ID int, Done bit);
WITH RECURSIVE n(i) AS (SELECT 0 UNION ALL SELECT i + 1 FROM n WHERE i < 251)
INSERT INTO EVDATRA_Visit (Region_id, OL_id, VisitDate, KPI_ID, Done)
SELECT r.Territory_id, r.Territory_id * 10 + (i % 3), date('2024-01-05', '+' || (i / 84) || ' months', '+' || ((i / 7) % 4 * 7) || ' days'),
 i % 7 + 1, CASE WHEN (i * 7 + r.Territory_id) % 3 = 0 THEN 0 ELSE 1 END
FROM n, DW_Territory AS r WHERE r.Level = 3;

CREATE TABLE EVDATRA_Execution (MonthID int, Region_id int, KPI_ID int, TTCount int, VisitsCount int, DoneCount int);
INSERT INTO EVDATRA_Execution
SELECT CAST(strftime('%Y%m', VisitDate) AS int), Region_id, KPI_ID, COUNT(DISTINCT OL_id), COUNT(*), SUM(Done)
FROM EVDATRA_Visit WHERE VisitDate < '2024-03-01' GROUP BY 1, Region_id, KPI_ID;
