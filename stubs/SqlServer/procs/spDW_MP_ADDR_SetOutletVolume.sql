-- Recalculates each outlet's volume of activity @ACTION_ID: its sales (dal) in the activity's first base period.
UPDATE MP_ActionOutlet SET Volume = (SELECT IFNULL(SUM(s.Volume), 0) FROM MP_OutletSale s JOIN MP_Action a ON a.Action_ID = MP_ActionOutlet.Action_ID
                                      WHERE s.OL_id = MP_ActionOutlet.OL_id AND s.SaleMonth BETWEEN a.Base1_Start AND a.Base1_End)
 WHERE Action_ID = @ACTION_ID;
