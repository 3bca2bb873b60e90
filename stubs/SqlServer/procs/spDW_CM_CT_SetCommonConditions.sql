-- Sets whether SKUs may be added to the contract; returns the number of contracts changed.
UPDATE CM_Contract SET ALLOW_ADD_SKU = @ALLOW_ADD_SKU WHERE ID = @CONTRACT_ID;
SELECT changes() AS "Changed:int";
