-- Whether page @UserPosition is open to login @UserLogin (NULL: the current login).
SELECT EXISTS (SELECT 1 FROM MP_PositionAccess WHERE UserPosition = @UserPosition AND Login = IFNULL(@UserLogin, suser_sname())) AS "Allowed:bit";
