-- Statuses of the repair applications, as a flat list (no parent).
SELECT DISTINCT RepairStatusID AS "ID:int", NULL AS "ParentID:int", RepairStatus AS Name FROM EQ_Repair ORDER BY RepairStatusID;
