-- The contract's volume terms by SKU, as spDW_CM_CT_SetContractVolumeTerms stores them.
SELECT SKU_NAME, MONTH_DAL AS "MONTH_DAL:decimal(10,2)" FROM CM_ContractVolumeTerm WHERE CONTRACT_ID = @CONTRACT_ID ORDER BY SKU_NAME;
