-- Saves a merchandiser's M1 (EvdaTraBSM) and M2 (EvdaTraSD) marks of an outlet on a day.
INSERT OR REPLACE INTO M1M2_Mark (Merch_id, OL_id, Date, EvdaTraBSM, EvdaTraSD)
VALUES (@Merch_id, @OL_id, date(@Date), IFNULL(@EvdaTraBSM, 0), IFNULL(@EvdaTraSD, 0));
