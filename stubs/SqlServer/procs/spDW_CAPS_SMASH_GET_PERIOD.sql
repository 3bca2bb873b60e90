-- SMASH: the target periods; isCurrent marks the latest period that has started.
SELECT Target_ID, DateName, Target_start,
 CASE WHEN Target_ID = (SELECT MAX(Target_ID) FROM CAPS_SMASH_Period WHERE Target_start <= date('now')) THEN 1 ELSE 0 END AS "isCurrent:int"
FROM CAPS_SMASH_Period ORDER BY Target_start;
