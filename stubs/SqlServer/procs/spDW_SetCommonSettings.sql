-- Saves the common settings of an M3 for the month of @Date.
INSERT OR REPLACE INTO MM_CommonSettings VALUES (date(@Date, 'start of month'), @Country_ID, @M3_ID, @AmountOfTheWorstOLs, @AmountOfFocusOLs, @TimeOfFirstVisit, @TimeOfLastVisit,
  @InBevBeerVolumeLimit, @AmountOfDistrPushSKU, @AmountOfFocusSKU, @AmountOfMP, @AmountOfContracts, @AmountOfFocusTargets, @DSMFocusText);
