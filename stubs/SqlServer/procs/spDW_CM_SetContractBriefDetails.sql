-- Writes the common data sent as <root><row><ID/><CONTRACT_NUM/>...</row></root>; a value missing from the row is NULL.
WITH x(r) AS (SELECT substr(@BRIEF_DETAILS, instr(@BRIEF_DETAILS, '<row>'))),
f(id, num, sign_date, len, total, schema_id, kind_id, btype_id, owner_id) AS (
  SELECT (SELECT CASE WHEN instr(r, '<ID>') > 0 THEN substr(r, instr(r, '<ID>') + 4, instr(r, '</ID>') - instr(r, '<ID>') - 4) END),
         (SELECT CASE WHEN instr(r, '<CONTRACT_NUM>') > 0 THEN replace(replace(replace(substr(r, instr(r, '<CONTRACT_NUM>') + 14, instr(r, '</CONTRACT_NUM>') - instr(r, '<CONTRACT_NUM>') - 14), '&lt;', '<'), '&gt;', '>'), '&amp;', '&') END),
         (SELECT CASE WHEN instr(r, '<PLANNED_SIGN_DATE>') > 0 THEN substr(r, instr(r, '<PLANNED_SIGN_DATE>') + 19, 10) END),
         (SELECT CASE WHEN instr(r, '<CONTRACT_LENGTH>') > 0 THEN substr(r, instr(r, '<CONTRACT_LENGTH>') + 17, instr(r, '</CONTRACT_LENGTH>') - instr(r, '<CONTRACT_LENGTH>') - 17) END),
         (SELECT CASE WHEN instr(r, '<CONTRACT_SUM>') > 0 THEN substr(r, instr(r, '<CONTRACT_SUM>') + 14, instr(r, '</CONTRACT_SUM>') - instr(r, '<CONTRACT_SUM>') - 14) END),
         (SELECT CASE WHEN instr(r, '<PAYMENT_SCHEMA_ID>') > 0 THEN substr(r, instr(r, '<PAYMENT_SCHEMA_ID>') + 19, instr(r, '</PAYMENT_SCHEMA_ID>') - instr(r, '<PAYMENT_SCHEMA_ID>') - 19) END),
         (SELECT CASE WHEN instr(r, '<PAYMENT_KIND_ID>') > 0 THEN substr(r, instr(r, '<PAYMENT_KIND_ID>') + 17, instr(r, '</PAYMENT_KIND_ID>') - instr(r, '<PAYMENT_KIND_ID>') - 17) END),
         (SELECT CASE WHEN instr(r, '<BUDGET_TYPE_ID>') > 0 THEN substr(r, instr(r, '<BUDGET_TYPE_ID>') + 16, instr(r, '</BUDGET_TYPE_ID>') - instr(r, '<BUDGET_TYPE_ID>') - 16) END),
         (SELECT CASE WHEN instr(r, '<BUDGET_OWNER_ID>') > 0 THEN substr(r, instr(r, '<BUDGET_OWNER_ID>') + 17, instr(r, '</BUDGET_OWNER_ID>') - instr(r, '<BUDGET_OWNER_ID>') - 17) END)
  FROM x)
UPDATE CM_Contract SET CONTRACT_NUM = (SELECT num FROM f), PLANNED_SIGN_DATE = (SELECT sign_date FROM f),
  CONTRACT_LENGTH = (SELECT CAST(len AS int) FROM f), CONTRACT_SUM = (SELECT CAST(total AS real) FROM f),
  PAYMENT_SCHEMA_ID = (SELECT CAST(schema_id AS int) FROM f), PAYMENT_KIND_ID = (SELECT CAST(kind_id AS int) FROM f),
  BUDGET_TYPE_ID = (SELECT CAST(btype_id AS int) FROM f), BUDGET_OWNER_ID = (SELECT CAST(owner_id AS int) FROM f)
WHERE ID = (SELECT CAST(id AS int) FROM f);
