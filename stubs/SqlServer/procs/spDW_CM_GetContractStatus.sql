-- The contract's status id.
SELECT STATUS_ID FROM CM_Contract WHERE ID = @CONTRACT_ID;
