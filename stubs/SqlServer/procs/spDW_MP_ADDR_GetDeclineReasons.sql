-- Reasons an outlet declines an activity.
SELECT DeclineReason_ID, DeclineReasonName FROM MP_DeclineReason ORDER BY DeclineReason_ID;
