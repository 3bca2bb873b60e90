-- The current login's report settings XML.
SELECT XML FROM UserProfile WHERE Login = suser_sname();
