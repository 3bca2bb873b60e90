-- Loads the month plans @Data (as for spDW_MP_CheckAim) for month @YearMonth of activity @Action_ID: each plan of a promo outlet
-- with a volume replaces that outlet's plan for the month; a month outside the activity fails. Answers the rows loaded and skipped.
SELECT raiserror('Месяц вне периода активности') AS "@check"
 WHERE NOT EXISTS (SELECT 1 FROM MP_Action a WHERE a.Action_ID = @Action_ID
   AND date(substr(replace(@YearMonth, '-', ''), 1, 4) || '-' || substr(replace(@YearMonth, '-', ''), 5, 2) || '-01')
       BETWEEN date(a.Action_Start, 'start of month') AND a.Action_End);
DROP TABLE IF EXISTS #MP_LoadRows;
CREATE TABLE #MP_LoadRows AS
WITH RECURSIVE x(rest, r) AS (
  SELECT IFNULL(@Data, ''), NULL
  UNION ALL
  SELECT substr(rest, instr(rest, '</row>') + 6), substr(rest, instr(rest, '<row>') + 5, instr(rest, '</row>') - instr(rest, '<row>') - 5)
  FROM x WHERE instr(rest, '<row>') > 0 AND instr(rest, '</row>') > 0)
SELECT trim(substr(r, instr(r, '<OL_id>') + 7, instr(r, '</OL_id>') - instr(r, '<OL_id>') - 7)) AS OL_id,
       trim(substr(r, instr(r, '<Volume>') + 8, instr(r, '</Volume>') - instr(r, '<Volume>') - 8)) AS Volume,
       date(substr(replace(@YearMonth, '-', ''), 1, 4) || '-' || substr(replace(@YearMonth, '-', ''), 5, 2) || '-01') AS m, 0 AS ok
  FROM x WHERE r IS NOT NULL AND instr(r, '<OL_id>') > 0 AND instr(r, '<Volume>') > 0;
UPDATE #MP_LoadRows SET ok = 1 WHERE Volume <> '' AND NOT Volume GLOB '*[^0-9.]*'
   AND EXISTS (SELECT 1 FROM MP_ActionOutlet WHERE Action_ID = @Action_ID AND isCnt = 0 AND OL_id = CAST(#MP_LoadRows.OL_id AS integer));
DELETE FROM MP_AimPlan WHERE Action_ID = @Action_ID
   AND PlanMonth = (SELECT MIN(m) FROM #MP_LoadRows) AND OL_id IN (SELECT CAST(OL_id AS integer) FROM #MP_LoadRows WHERE ok = 1);
INSERT INTO MP_AimPlan (Action_ID, OL_id, PlanMonth, PlanVolume)
SELECT @Action_ID, CAST(OL_id AS integer), m, CAST(Volume AS real) FROM #MP_LoadRows WHERE ok = 1;
SELECT (SELECT COUNT(*) FROM #MP_LoadRows WHERE ok = 1) AS "Loaded:int", (SELECT COUNT(*) FROM #MP_LoadRows WHERE ok = 0) AS "Skipped:int";
DROP TABLE IF EXISTS #MP_LoadRows;
