-- RPI aim deleted (closed, Status 9); a confirmed aim cannot be deleted.
SELECT raiserror('Цель подтверждена и не может быть удалена') AS "@check" WHERE EXISTS (SELECT 1 FROM DW_RPI_Aim WHERE RPI_Aim_ID = @RPI_Aim_ID AND isStartDateApproved = 1);
UPDATE DW_RPI_Aim SET Status = 9, DLM = getdate() WHERE RPI_Aim_ID = @RPI_Aim_ID AND Status = 2;
