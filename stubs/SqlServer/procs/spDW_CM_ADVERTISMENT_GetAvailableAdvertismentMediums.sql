-- Every advert medium a contract may use.
SELECT ID, NAME FROM CM_AdvertMedium ORDER BY ID;
