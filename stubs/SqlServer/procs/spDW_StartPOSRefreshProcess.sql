-- Starts the POS refresh process: records the run.
INSERT INTO POS_RefreshLog VALUES (getdate(), suser_sname());
