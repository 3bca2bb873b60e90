-- Saves one staff's month plan of a network.
INSERT OR REPLACE INTO KA_NetworkPlan (Staff_Level, Staff_ID, Network_ID, StartDate, TargetSaleMonthly, TargetMixMonthly, TargetAvgSkuMonthly,
  TargetEvdatraBCMMonthly, TargetEvdatraCDMonthly)
VALUES (@Staff_level, @Staff_ID, @Network_ID, date(@StartDate), @TargetSaleMonthly, @TargetMixMonthly, @TargetAvgSkuMonthly,
  @TargetEvdatraBCMMonthly, @TargetEvdatraCDMonthly);
