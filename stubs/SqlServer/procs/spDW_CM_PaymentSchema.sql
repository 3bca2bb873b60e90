-- Payment schemas (0 monthly, 1 quarterly).
SELECT ID, NAME FROM CM_PaymentSchema ORDER BY ID;
