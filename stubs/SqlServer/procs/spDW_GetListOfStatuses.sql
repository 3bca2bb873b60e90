-- Where a unit stands (at a customer, in a warehouse), as a flat list (no parent).
SELECT POSStatusID AS "ID:int", NULL AS "ParentID:int", POSStatus AS Name FROM EQ_POSStatus ORDER BY POSStatusID;
