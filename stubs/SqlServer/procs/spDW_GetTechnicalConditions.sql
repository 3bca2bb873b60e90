-- Technical conditions of the equipment, as a flat list (no parent).
SELECT TechConditionID AS "ID:int", NULL AS "ParentID:int", TechCondition AS Name FROM EQ_TechCondition ORDER BY TechConditionID;
