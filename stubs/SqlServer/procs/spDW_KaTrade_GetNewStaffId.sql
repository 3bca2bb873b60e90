-- New staff ids of the staff of a level in a comma separated id list ("12,15,").
SELECT OldStaffId, StaffId FROM KA_StaffIdMap
 WHERE StaffLevel = @StaffLevel AND instr(',' || IFNULL(@idListStr, '') , ',' || OldStaffId || ',') > 0;
