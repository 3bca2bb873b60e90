-- The contract's indicators by quarter of its term (PERIOD_ID): 1 investments, 2 volume (dal), 3 investment per dal. Investments come
-- from @InvestmentSummary (<root><row><QUARTER/><PLAN_SUM/></row>...</root>) when sent, else from the stored plan; the volume is the
-- target volume (@BaseIndicators <row><INDICATOR_ID>2</INDICATOR_ID><VALUE/></row>, else the stored plan) spread over the months when
-- @IsPlan is 1, else the outlets' current monthly sales. Values in @Indicators (<row><INDICATOR_ID/><PERIOD_ID/><VALUE/></row>) replace
-- indicators 1 and 2; 3 follows from them. @IndicatorId and @PeriodId, when sent, select one indicator and one quarter.
WITH RECURSIVE
xi(row, rest) AS (SELECT NULL, @InvestmentSummary
  UNION ALL SELECT substr(rest, instr(rest, '<row>') + 5, instr(rest, '</row>') - instr(rest, '<row>') - 5), substr(rest, instr(rest, '</row>') + 6)
  FROM xi WHERE instr(rest, '<row>') > 0),
inv(q, v) AS (SELECT CAST(substr(row, instr(row, '<QUARTER>') + 9, instr(row, '</QUARTER>') - instr(row, '<QUARTER>') - 9) AS int),
  CAST(substr(row, instr(row, '<PLAN_SUM>') + 10, instr(row, '</PLAN_SUM>') - instr(row, '<PLAN_SUM>') - 10) AS real)
  FROM xi WHERE row IS NOT NULL AND instr(row, '<QUARTER>') > 0 AND instr(row, '<PLAN_SUM>') > 0),
xb(row, rest) AS (SELECT NULL, @BaseIndicators
  UNION ALL SELECT substr(rest, instr(rest, '<row>') + 5, instr(rest, '</row>') - instr(rest, '<row>') - 5), substr(rest, instr(rest, '</row>') + 6)
  FROM xb WHERE instr(rest, '<row>') > 0),
base(id, v) AS (SELECT CAST(substr(row, instr(row, '<INDICATOR_ID>') + 14, instr(row, '</INDICATOR_ID>') - instr(row, '<INDICATOR_ID>') - 14) AS int),
  CAST(substr(row, instr(row, '<VALUE>') + 7, instr(row, '</VALUE>') - instr(row, '<VALUE>') - 7) AS real)
  FROM xb WHERE row IS NOT NULL AND instr(row, '<INDICATOR_ID>') > 0 AND instr(row, '<VALUE>') > 0),
xo(row, rest) AS (SELECT NULL, @Indicators
  UNION ALL SELECT substr(rest, instr(rest, '<row>') + 5, instr(rest, '</row>') - instr(rest, '<row>') - 5), substr(rest, instr(rest, '</row>') + 6)
  FROM xo WHERE instr(rest, '<row>') > 0),
ovr(id, q, v) AS (SELECT CAST(substr(row, instr(row, '<INDICATOR_ID>') + 14, instr(row, '</INDICATOR_ID>') - instr(row, '<INDICATOR_ID>') - 14) AS int),
  CAST(substr(row, instr(row, '<PERIOD_ID>') + 11, instr(row, '</PERIOD_ID>') - instr(row, '<PERIOD_ID>') - 11) AS int),
  CAST(substr(row, instr(row, '<VALUE>') + 7, instr(row, '</VALUE>') - instr(row, '<VALUE>') - 7) AS real)
  FROM xo WHERE row IS NOT NULL AND instr(row, '<INDICATOR_ID>') > 0 AND instr(row, '<PERIOD_ID>') > 0 AND instr(row, '<VALUE>') > 0),
c AS (SELECT ID, CONTRACT_LENGTH AS len, VOLUME_PLAN,
  (SELECT IFNULL(SUM(o.DAL_MONTH), 0) FROM CM_ContractOutlet co JOIN CM_Outlet o ON o.OL_ID = co.OL_ID
   WHERE co.CONTRACT_ID = CM_Contract.ID AND co.IS_CONTROL = 0) AS dal_month
  FROM CM_Contract WHERE ID = @ContractId AND CONTRACT_LENGTH > 0),
per(q, months) AS (SELECT 1, MIN(3, len) FROM c UNION ALL SELECT q + 1, MIN(3, (SELECT len FROM c) - q * 3) FROM per WHERE q * 3 < (SELECT len FROM c)),
val(q, i, v) AS (SELECT per.q,
    IFNULL((SELECT v FROM ovr WHERE id = 1 AND ovr.q = per.q),
      CASE WHEN @InvestmentSummary IS NOT NULL THEN IFNULL((SELECT SUM(v) FROM inv WHERE inv.q = per.q), 0)
           ELSE (SELECT IFNULL(SUM(PLAN_SUM), 0) FROM CM_ContractBudgetPlan WHERE CONTRACT_ID = @ContractId
                 AND MONTH_NUM BETWEEN (per.q - 1) * 3 + 1 AND per.q * 3) END),
    IFNULL((SELECT v FROM ovr WHERE id = 2 AND ovr.q = per.q),
      CASE WHEN IFNULL(@IsPlan, 0) <> 0 THEN IFNULL((SELECT v FROM base WHERE id = 2), c.VOLUME_PLAN) * per.months / c.len
           ELSE c.dal_month * per.months END)
  FROM per, c)
SELECT 1 AS INDICATOR_ID, 'Инвестиции' AS INDICATOR, q AS PERIOD_ID, round(i, 2) AS "VALUE:decimal(14,2)" FROM val
WHERE IFNULL(@IndicatorId, 1) = 1 AND IFNULL(@PeriodId, q) = q
UNION ALL SELECT 2, 'Объем, дал', q, round(v, 2) FROM val WHERE IFNULL(@IndicatorId, 2) = 2 AND IFNULL(@PeriodId, q) = q
UNION ALL SELECT 3, 'Инвестиции на дал', q, CASE WHEN v > 0 THEN round(i / v, 2) ELSE 0 END FROM val
WHERE IFNULL(@IndicatorId, 3) = 3 AND IFNULL(@PeriodId, q) = q
ORDER BY 1, 3;
