-- EVDATRA.PIVOT_Recalc_KA: recalculates the KA data of @Begin_Date to @End_Date. The KA daily reports read the visits
-- themselves, so what is left to keep is the time of the update for the period's end (spDW_M_KaTrade_Get_UpdateTime).
INSERT INTO SV_UpdateTime VALUES (date(@End_Date), getdate());
