-- Access level of the calling login to PTR/PTW prices: 0 none, 1 read only, 2 read and write.
SELECT IFNULL((SELECT access_level FROM PTRW_Access WHERE lower(login) = lower(suser_sname())), 0) AS access_level;
