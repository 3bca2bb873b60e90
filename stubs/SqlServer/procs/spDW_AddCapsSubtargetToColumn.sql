SELECT raiserror('Нет такого столбца плана или подцели CAPS') AS "@check"
WHERE NOT EXISTS (SELECT 1 FROM MM_PlanColumn WHERE Column_ID = @Column_ID) OR NOT EXISTS (SELECT 1 FROM MM_CapsSubtarget WHERE Subtarget_id = @Subtarget_id);
INSERT OR IGNORE INTO MM_CapsSubtargetColumn VALUES (@Subtarget_id, @Column_ID);
