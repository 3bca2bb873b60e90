-- Positions, optionally one position; @isOFF 'Y'/'N' keeps only positions switched off/on (NULL: all).
SELECT Position_ID, PositionName FROM URM_Position
WHERE (@Position_ID IS NULL OR Position_ID = @Position_ID) AND (@isOFF IS NULL OR isOFF = @isOFF)
ORDER BY Position_ID;
