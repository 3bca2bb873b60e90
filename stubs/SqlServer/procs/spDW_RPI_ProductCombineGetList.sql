-- RPI SKUs (active product combines).
SELECT ProductCn_Id, ProductCnName, ProductCnShortName, Status, DLM, ULM FROM tblProductCombine WHERE Status = 2 ORDER BY ProductCnName;
