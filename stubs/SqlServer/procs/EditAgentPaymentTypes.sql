-- AGNTProject: AP.EditAgentPaymentTypes(@agentPayment_id, @typeAgentPayment, @Status): a NULL id adds an active type, else the type is renamed and its status set.
SELECT raiserror('Тип выплаты "' || @typeAgentPayment || '" уже есть') WHERE EXISTS (SELECT 1 FROM AP.AgentPaymentType
 WHERE typeAgentPayment = @typeAgentPayment AND agentPayment_id IS NOT IFNULL(@agentPayment_id, -1));
SELECT raiserror('Название типа выплаты не задано') WHERE IFNULL(TRIM(@typeAgentPayment), '') = '';
INSERT INTO AP.AgentPaymentType (typeAgentPayment, Status) SELECT @typeAgentPayment, 2 WHERE @agentPayment_id IS NULL;
UPDATE AP.AgentPaymentType SET typeAgentPayment = @typeAgentPayment, Status = IFNULL(@Status, Status) WHERE agentPayment_id = @agentPayment_id;
