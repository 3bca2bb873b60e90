-- The competitors' brands.
SELECT ID, NAME FROM CM_ConcurrentBrand ORDER BY NAME;
