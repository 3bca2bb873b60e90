-- Outlets that equipment may be moved to.
SELECT OL_ID, OLName, OLAddress FROM IPTRA_ReallocationPOC ORDER BY OLName;
