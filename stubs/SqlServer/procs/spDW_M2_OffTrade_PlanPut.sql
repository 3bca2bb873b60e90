-- Saves one row of the M2's plan: joint visits with M1 @Merch_id in month @MonthID (yyyymm) and the comment.
INSERT OR REPLACE INTO EVDATRA_M2Plan (Merch_id, MonthID, PlanVisits, Comment) VALUES (@Merch_id, @MonthID, @PlanVisits, @Comment);
