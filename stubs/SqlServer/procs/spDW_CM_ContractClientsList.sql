-- Contract clients by name.
SELECT ID, NAME, LEGAL_NAME, CHANNEL_ID FROM CM_Client ORDER BY NAME;
