-- Checks the month plans @Data (<root><row><OL_id>n</OL_id><Volume>v</Volume></row>...</root>) for month @YearMonth (yyyyMM or
-- yyyy-MM) of activity @Action_ID: each row with its error (NULL when it can be loaded).
WITH RECURSIVE x(rest, r) AS (
  SELECT IFNULL(@Data, ''), NULL
  UNION ALL
  SELECT substr(rest, instr(rest, '</row>') + 6), substr(rest, instr(rest, '<row>') + 5, instr(rest, '</row>') - instr(rest, '<row>') - 5)
  FROM x WHERE instr(rest, '<row>') > 0 AND instr(rest, '</row>') > 0),
rows AS (SELECT trim(substr(r, instr(r, '<OL_id>') + 7, instr(r, '</OL_id>') - instr(r, '<OL_id>') - 7)) AS OL_id,
                trim(substr(r, instr(r, '<Volume>') + 8, instr(r, '</Volume>') - instr(r, '<Volume>') - 8)) AS Volume
           FROM x WHERE r IS NOT NULL AND instr(r, '<OL_id>') > 0 AND instr(r, '<Volume>') > 0),
ym AS (SELECT substr(replace(@YearMonth, '-', ''), 1, 4) || '-' || substr(replace(@YearMonth, '-', ''), 5, 2) || '-01' AS m)
SELECT CAST(rows.OL_id AS integer) AS "OL_id:bigint", o.OL_Name, CAST(rows.Volume AS real) AS "PlanVolume:decimal(12,2)",
       CASE WHEN (SELECT date(m) FROM ym) IS NULL OR NOT EXISTS (SELECT 1 FROM MP_Action a, ym WHERE a.Action_ID = @Action_ID
                      AND ym.m BETWEEN date(a.Action_Start, 'start of month') AND a.Action_End) THEN 'Месяц вне периода активности'
            WHEN o.OL_id IS NULL THEN 'Неизвестная ТТ'
            WHEN NOT EXISTS (SELECT 1 FROM MP_ActionOutlet WHERE Action_ID = @Action_ID AND OL_id = o.OL_id AND isCnt = 0) THEN 'ТТ не входит в промо группу'
            WHEN rows.Volume = '' OR rows.Volume GLOB '*[^0-9.]*' THEN 'Неверный объём'
       END AS ErrorMessage
  FROM rows LEFT JOIN MP_Outlet o ON o.OL_id = CAST(rows.OL_id AS integer);
