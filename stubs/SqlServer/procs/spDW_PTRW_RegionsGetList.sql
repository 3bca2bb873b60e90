-- Countries (regions) the prices are kept for.
SELECT Country_id, Country_name FROM PTRW_Countries ORDER BY Country_name;
