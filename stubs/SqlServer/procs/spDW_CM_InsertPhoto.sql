-- Stores a photo of an existing contract; returns its id (0 when the contract or the data is missing).
INSERT INTO CM_ContractPhoto (CONTRACT_ID, NAME, DATA, CREATED)
SELECT @CONTRACT_ID, @BINARYDATA_NAME, @BINARY_DATA, getdate()
WHERE @BINARY_DATA IS NOT NULL AND EXISTS (SELECT 1 FROM CM_Contract WHERE ID = @CONTRACT_ID);
SELECT CASE WHEN changes() > 0 THEN last_insert_rowid() ELSE 0 END AS "ID:int";
