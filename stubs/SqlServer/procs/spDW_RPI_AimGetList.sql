-- RPI cascaded aims in force.
SELECT * FROM RPI_AimList ORDER BY RPI_Aim_ID;
