-- A client's name and legal name.
SELECT NAME, LEGAL_NAME, CHANNEL_ID FROM CM_Client WHERE ID = @CLIENT_ID;
