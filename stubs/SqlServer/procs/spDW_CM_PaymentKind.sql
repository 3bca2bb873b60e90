-- Payment kinds (2 prepayment, 3 postpayment, 4 mix).
SELECT ID, NAME FROM CM_PaymentKind ORDER BY ID;
