-- POC mapping waves, the latest first.
SELECT Wave_ID, WaveName FROM POC_Wave ORDER BY DateFrom DESC;
