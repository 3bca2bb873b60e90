-- Deletes mechanic @ID.
DELETE FROM PG_Mechanics WHERE ID = @ID;
