-- Aim (goal) types.
SELECT AimType_ID, AimType_Name FROM MPT_AimType ORDER BY AimType_ID;
