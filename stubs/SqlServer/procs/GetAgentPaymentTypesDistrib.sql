-- AGNTProject: AP.GetAgentPaymentTypesDistrib(@ShowAll), payment types to choose from; inactive ones only with @ShowAll = 1.
SELECT agentPayment_id, typeAgentPayment FROM AP.AgentPaymentType WHERE Status = 2 OR @ShowAll = 1 ORDER BY typeAgentPayment;
