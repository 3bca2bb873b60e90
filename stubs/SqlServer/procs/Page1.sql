-- EVDATRA.Page1: execution of each KPI of the channel and staff type (Is_Merch) over the months (comma separated year*100+month)
-- for the whole country (StaffLevel_ID 0) or the region @ID; percent of visits with the KPI done.
SELECT k.Standart, k.KPIName, k.IS_OffTradeAchivements AS "IS_OffTradeAchivements:bit",
 SUM(e.TTCount) AS "TTCount:int", SUM(e.VisitsCount) AS "VisitsCount:int", SUM(e.DoneCount) AS "DoneCount:int",
 ROUND(100.0 * SUM(e.DoneCount) / SUM(e.VisitsCount), 1) AS "Execution:float"
FROM EVDATRA_Execution AS e JOIN EVDATRA_KPI AS k ON k.KPI_ID = e.KPI_ID
WHERE instr(',' || @Months || ',', ',' || e.MonthID || ',') > 0 AND (@StaffLevel_ID = 0 OR e.Region_id = @ID)
 AND k.Is_Merch = @Is_Merch AND k.ChanelType_ID = @ChanelType_ID
GROUP BY k.KPI_ID ORDER BY k.Standart, k.KPIName;
