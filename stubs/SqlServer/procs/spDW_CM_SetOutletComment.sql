-- Sets the comment on an outlet of the contract (an empty comment clears it).
UPDATE CM_ContractOutlet SET COMMENT = NULLIF(@Comment, '') WHERE CONTRACT_ID = @CONTRACT_ID AND OL_ID = @OL_ID;
