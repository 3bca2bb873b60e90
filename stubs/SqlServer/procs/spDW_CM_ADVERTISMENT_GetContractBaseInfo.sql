-- The contract's advertisement description and sponsor.
SELECT ADVERTISMENT_DESCRIPTION, SPONSOR_COMPANY FROM CM_Contract WHERE ID = @CONTRACT_ID;
