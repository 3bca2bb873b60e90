-- EVDATRA.GetTTBase: per outlet (TT) and chosen month (comma separated year*100+month), the visits with the KPIs of the channel
-- and staff type (Is_Merch) of the whole country (StaffLevel_ID 0) or the region @ID, and those done. For a month not yet
-- recalculated for the region (no EVDATRA_Execution rows) only the outlet's last visit of the month counts (IsLastVisit).
WITH v AS (
 SELECT CAST(strftime('%Y%m', v.VisitDate) AS int) AS MonthID, v.Region_id, v.OL_id, v.VisitDate, v.Done
 FROM EVDATRA_Visit AS v JOIN EVDATRA_KPI AS k ON k.KPI_ID = v.KPI_ID
 WHERE k.Is_Merch = @Is_Merch AND k.ChanelType_ID = @ChanelType_ID AND (@StaffLevel_ID = 0 OR v.Region_id = @ID)),
m AS (
 SELECT v.*, NOT EXISTS (SELECT 1 FROM EVDATRA_Execution AS e WHERE e.MonthID = v.MonthID AND e.Region_id = v.Region_id) AS IsLastVisit,
  MAX(v.VisitDate) OVER (PARTITION BY v.MonthID, v.OL_id) AS LastDate
 FROM v WHERE instr(',' || @Months || ',', ',' || v.MonthID || ',') > 0)
SELECT m.MonthID AS "MonthID:int", t.TerritoryName AS Region, m.OL_id AS "TT:int", COUNT(*) AS "VisitsCount:int",
 SUM(m.Done) AS "DoneCount:int", ROUND(100.0 * SUM(m.Done) / COUNT(*), 1) AS "Execution:float", m.IsLastVisit AS "IsLastVisit:bit"
FROM m JOIN DW_Territory AS t ON t.Territory_id = m.Region_id
WHERE m.IsLastVisit = 0 OR m.VisitDate = m.LastDate
GROUP BY m.MonthID, m.OL_id ORDER BY 1, 2, 3;
