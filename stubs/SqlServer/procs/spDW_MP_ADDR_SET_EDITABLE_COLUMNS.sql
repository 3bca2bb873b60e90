-- Saves the editable columns of activity @Action_ID's outlets from @XML_DATA (<root><row><OL_id>n</OL_id><ActivationStatus_ID>s
-- </ActivationStatus_ID><DeclineReason_ID>r</DeclineReason_ID><Comment>text</Comment></row>...</root>; a column left out stays);
-- rows of outlets the activity lacks are skipped and answered with ErrorCode 1, else ErrorCode 0.
DROP TABLE IF EXISTS #MP_EditRows;
CREATE TABLE #MP_EditRows AS
WITH RECURSIVE x(rest, r) AS (
  SELECT IFNULL(@XML_DATA, ''), NULL
  UNION ALL
  SELECT substr(rest, instr(rest, '</row>') + 6), substr(rest, instr(rest, '<row>') + 5, instr(rest, '</row>') - instr(rest, '<row>') - 5)
  FROM x WHERE instr(rest, '<row>') > 0 AND instr(rest, '</row>') > 0)
SELECT CAST(substr(r, instr(r, '<OL_id>') + 7, instr(r, '</OL_id>') - instr(r, '<OL_id>') - 7) AS integer) AS OL_id,
       instr(r, '<ActivationStatus_ID') > 0 AS HasStatus,
       CAST(NULLIF(CASE WHEN instr(r, '<ActivationStatus_ID>') > 0 THEN substr(r, instr(r, '<ActivationStatus_ID>') + 21,
            instr(r, '</ActivationStatus_ID>') - instr(r, '<ActivationStatus_ID>') - 21) END, '') AS integer) AS ActivationStatus_ID,
       instr(r, '<DeclineReason_ID') > 0 AS HasReason,
       CAST(NULLIF(CASE WHEN instr(r, '<DeclineReason_ID>') > 0 THEN substr(r, instr(r, '<DeclineReason_ID>') + 18,
            instr(r, '</DeclineReason_ID>') - instr(r, '<DeclineReason_ID>') - 18) END, '') AS integer) AS DeclineReason_ID,
       instr(r, '<Comment') > 0 AS HasComment,
       replace(replace(replace(CASE WHEN instr(r, '<Comment>') > 0 THEN substr(r, instr(r, '<Comment>') + 9,
            instr(r, '</Comment>') - instr(r, '<Comment>') - 9) END, '&lt;', '<'), '&gt;', '>'), '&amp;', '&') AS Comment
  FROM x WHERE r IS NOT NULL AND instr(r, '<OL_id>') > 0;
SELECT CASE WHEN n > 0 THEN 1 ELSE 0 END AS "ErrorCode:int",
       CASE WHEN n > 0 THEN 'Точки продаж не входят в активность: ' || n END AS ErrorMessage
  FROM (SELECT COUNT(*) AS n FROM #MP_EditRows e WHERE NOT EXISTS (SELECT 1 FROM MP_ActionOutlet WHERE Action_ID = @Action_ID AND OL_id = e.OL_id));
UPDATE MP_ActionOutlet SET Comment = (SELECT e.Comment FROM #MP_EditRows e WHERE e.OL_id = MP_ActionOutlet.OL_id)
 WHERE Action_ID = @Action_ID AND OL_id IN (SELECT OL_id FROM #MP_EditRows WHERE HasComment);
INSERT INTO MP_ActionOutletState (Action_ID, OL_id)
SELECT DISTINCT @Action_ID, e.OL_id FROM #MP_EditRows e
 WHERE (e.HasStatus OR e.HasReason) AND EXISTS (SELECT 1 FROM MP_ActionOutlet WHERE Action_ID = @Action_ID AND OL_id = e.OL_id)
   AND NOT EXISTS (SELECT 1 FROM MP_ActionOutletState WHERE Action_ID = @Action_ID AND OL_id = e.OL_id);
UPDATE MP_ActionOutletState SET ActivationStatus_ID = (SELECT e.ActivationStatus_ID FROM #MP_EditRows e WHERE e.OL_id = MP_ActionOutletState.OL_id)
 WHERE Action_ID = @Action_ID AND OL_id IN (SELECT OL_id FROM #MP_EditRows WHERE HasStatus);
UPDATE MP_ActionOutletState SET DeclineReason_ID = (SELECT e.DeclineReason_ID FROM #MP_EditRows e WHERE e.OL_id = MP_ActionOutletState.OL_id)
 WHERE Action_ID = @Action_ID AND OL_id IN (SELECT OL_id FROM #MP_EditRows WHERE HasReason);
DROP TABLE IF EXISTS #MP_EditRows;
