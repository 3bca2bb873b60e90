-- Whether supervisor @Supervisor_id may load route sets into SW (bit; no row for an unknown supervisor).
SELECT SaveToSW FROM RMT_Supervisor WHERE Supervisor_id = @Supervisor_id;
