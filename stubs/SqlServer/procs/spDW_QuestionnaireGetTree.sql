-- The questionnaire tree with the item that aim @AimID chose marked.
SELECT q.ID, q.PARENT_ID, q.NAME, CASE WHEN EXISTS (SELECT 1 FROM MPT_AimQuestion WHERE Aim_ID = @AimID AND upper(DocItm) = upper(q.ID)) THEN 1 ELSE 0 END AS "IS_SELECTED:bit"
FROM MPT_Question q ORDER BY q.NAME;
