-- Deletes a photo; returns the number of photos deleted.
DELETE FROM CM_ContractPhoto WHERE ID = @BINARYDATA_ID;
SELECT changes() AS "Deleted:int";
