DELETE FROM MM_CapsSubtargetColumn WHERE Subtarget_id = @Subtarget_id AND Column_ID = @Column_ID;
