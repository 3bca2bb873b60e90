-- RPI countries (active), for the territory tree.
SELECT Country_id, Country_name, DLM, Status, CurrencyID, VAT, ULM FROM tblCountry WHERE Status = 2 ORDER BY Country_name;
