-- Advert activities a contract may hold.
SELECT ID, NAME FROM CM_AdvertActivity ORDER BY NAME;
