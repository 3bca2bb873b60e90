-- The data of one photo (no row when there is none).
SELECT DATA AS "BINARY_DATA:varbinary" FROM CM_ContractPhoto WHERE ID = @BINARYDATA_ID;
