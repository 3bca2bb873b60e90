-- RPI settlement kinds (active).
SELECT Settlement_id AS Settlement_ID, Settlement FROM tblSettlements WHERE Status = 2 ORDER BY Settlement_id;
