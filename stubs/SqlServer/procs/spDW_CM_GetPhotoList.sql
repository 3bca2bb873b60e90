-- The contract's photos and documents without their data, newest first.
SELECT ID AS BINARYDATA_ID, NAME AS BINARYDATA_NAME, CREATED AS "CREATED:datetime", length(DATA) AS "SIZE:int"
FROM CM_ContractPhoto WHERE CONTRACT_ID = @CONTRACT_ID ORDER BY CREATED DESC, ID DESC;
