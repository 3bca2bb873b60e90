-- Activation statuses an outlet of an activity can have.
SELECT ActivationStatus_ID, ActivationStatusName FROM MP_ActivationStatus ORDER BY ActivationStatus_ID;
