-- Deletes a template that is not approved, with its aims, their items and its presentations; the number of templates deleted (0 for an approved one).
SELECT COUNT(*) AS "Deleted:int" FROM MPT_Action WHERE Action_ID = @Action_ID AND IFNULL(isApproved, 0) = 0;
DELETE FROM MPT_AimItem WHERE Aim_ID IN (SELECT m.Aim_ID FROM MPT_Aim m JOIN MPT_Action a ON a.Action_ID = m.Action_ID WHERE a.Action_ID = @Action_ID AND IFNULL(a.isApproved, 0) = 0);
DELETE FROM MPT_AimEquipment WHERE Aim_ID IN (SELECT m.Aim_ID FROM MPT_Aim m JOIN MPT_Action a ON a.Action_ID = m.Action_ID WHERE a.Action_ID = @Action_ID AND IFNULL(a.isApproved, 0) = 0);
DELETE FROM MPT_AimQuestion WHERE Aim_ID IN (SELECT m.Aim_ID FROM MPT_Aim m JOIN MPT_Action a ON a.Action_ID = m.Action_ID WHERE a.Action_ID = @Action_ID AND IFNULL(a.isApproved, 0) = 0);
DELETE FROM MPT_Aim WHERE Action_ID IN (SELECT Action_ID FROM MPT_Action WHERE Action_ID = @Action_ID AND IFNULL(isApproved, 0) = 0);
DELETE FROM MPT_Presentation WHERE Action_ID IN (SELECT Action_ID FROM MPT_Action WHERE Action_ID = @Action_ID AND IFNULL(isApproved, 0) = 0);
DELETE FROM MPT_Action WHERE Action_ID = @Action_ID AND IFNULL(isApproved, 0) = 0;
