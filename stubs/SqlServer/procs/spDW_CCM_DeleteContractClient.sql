-- Deletes the client; its outlets are left without a client.
UPDATE CM_Outlet SET CLIENT_ID = NULL WHERE CLIENT_ID = @ID;
DELETE FROM CCM_ClientDetails WHERE CLIENT_ID = @ID;
DELETE FROM CM_Client WHERE ID = @ID;
