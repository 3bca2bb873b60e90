-- Plan and (with @isShowFact) fact volumes of activity @Action_ID's promo outlets by month from @Action_Start to @Action_End.
WITH RECURSIVE m(d) AS (SELECT date(@Action_Start, 'start of month') UNION ALL SELECT date(d, '+1 month') FROM m WHERE date(d, '+1 month') <= date(@Action_End))
SELECT strftime('%Y-%m', m.d) AS YearMonth,
       (SELECT COUNT(*) FROM MP_ActionOutlet WHERE Action_ID = @Action_ID AND isCnt = 0) AS "Outlets:int",
       (SELECT IFNULL(SUM(PlanVolume), 0) FROM MP_AimPlan WHERE Action_ID = @Action_ID AND PlanMonth = m.d) AS "PlanVolume:decimal(12,2)",
       CASE WHEN @isShowFact = 1 THEN (SELECT IFNULL(SUM(s.Volume), 0) FROM MP_OutletSale s JOIN MP_ActionOutlet ao ON ao.OL_id = s.OL_id
                                        WHERE ao.Action_ID = @Action_ID AND ao.isCnt = 0 AND s.SaleMonth = m.d) END AS "FactVolume:decimal(12,2)"
  FROM m ORDER BY m.d;
