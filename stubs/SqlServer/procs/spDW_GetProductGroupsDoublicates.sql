-- Names of the M3's sets of the month that equal @SKUGroupName or are its copies ("name - копия (n)").
SELECT SKUGroupName FROM MM_ProductGroup
WHERE Date = date(@Date, 'start of month') AND Country_ID = @Country_ID AND M3_ID = @M3_ID AND SKUGroupId <> @SKUGroupId
  AND (SKUGroupName = @SKUGroupName OR SKUGroupName LIKE @SKUGroupName || ' - копия (%)')
ORDER BY SKUGroupName;
