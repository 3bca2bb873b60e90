-- The client's latest contract signed before the given one (any earlier contract for an unsaved one), with its planned and its
-- outlets' actual average monthly volume.
SELECT p.ID, p.CONTRACT_NUM, p.PLANNED_SIGN_DATE AS "PLANNED_SIGN_DATE:datetime", p.CONTRACT_LENGTH, p.CONTRACT_SUM, s.NAME AS STATUS,
       CASE WHEN p.CONTRACT_LENGTH > 0 THEN round(p.VOLUME_PLAN * 1.0 / p.CONTRACT_LENGTH, 2) ELSE 0 END AS "PLAN_DAL_MONTH:decimal(12,2)",
       (SELECT IFNULL(SUM(o.DAL_MONTH), 0) FROM CM_ContractOutlet co JOIN CM_Outlet o ON o.OL_ID = co.OL_ID
        WHERE co.CONTRACT_ID = p.ID AND co.IS_CONTROL = 0) AS "FACT_DAL_MONTH:decimal(12,2)"
FROM CM_Contract p LEFT JOIN CM_ContractStatus s ON s.ID = p.STATUS_ID
WHERE p.CLIENT_ID = @CLIENT_ID AND p.ID <> IFNULL(@CONTRACT_ID, 0)
  AND (IFNULL(@CONTRACT_ID, 0) <= 0 OR p.PLANNED_SIGN_DATE < (SELECT PLANNED_SIGN_DATE FROM CM_Contract WHERE ID = @CONTRACT_ID))
ORDER BY p.PLANNED_SIGN_DATE DESC, p.ID DESC LIMIT 1;
