-- AGNTProject: AP.GetAgentPaymentTypes, every partner payment type, active (Status 2) or not.
SELECT agentPayment_id, typeAgentPayment, Status = 2 AS "isActive:bit" FROM AP.AgentPaymentType ORDER BY agentPayment_id;
