-- Saves one staff's month KPI plan.
INSERT OR REPLACE INTO KA_KPIPlan (Staff_Level, Staff_ID, StartDate, StrikeRate,PlanStrikeRate,MiddleTimeinField,EquipmentEff,EquipmentOutletEff,EquipmentOutletNullSales,MiddleCountAllVisits,MiddleCountVisitsByRoute,EffVolume,EffOrder,MixOnDate,MiddleSku,EvdaTraBSM,EvdaTraSD)
VALUES (@Staff_level, @Staff_ID, date(@StartDate), @StrikeRate,@PlanStrikeRate,@MiddleTimeinField,@EquipmentEff,@EquipmentOutletEff,@EquipmentOutletNullSales,@MiddleCountAllVisits,@MiddleCountVisitsByRoute,@EffVolume,@EffOrder,@MixOnDate,@MiddleSku,@EvdaTraBSM,@EvdaTraSD);
