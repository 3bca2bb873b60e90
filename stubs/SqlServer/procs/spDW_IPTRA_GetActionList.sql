-- Actions for equipment; NeedPOC when the action needs an outlet to move the equipment to.
SELECT Action_ID, ActionName, NeedPOC FROM IPTRA_Action ORDER BY Action_ID;
