-- RPI DSMs (active) with their regional manager.
SELECT DSM_Id, RM_Id, DSM_Name, Pass, ULM, Email, ChanelType_Id, Status, DLM FROM tblDSM WHERE Status = 2 ORDER BY DSM_Name;
