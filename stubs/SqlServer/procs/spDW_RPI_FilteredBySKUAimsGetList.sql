-- RPI aims in force of focused SKUs.
SELECT * FROM RPI_AimList WHERE isFocused = 1 ORDER BY RPI_Aim_ID;
