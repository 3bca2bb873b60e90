-- RPI districts (active) of active regions.
SELECT d.District_Id, d.District_name, d.Region_Id, d.ULM, d.DLM, d.Status
  FROM tblDistricts d JOIN tblRegions r ON r.Region_Id = d.Region_Id
 WHERE d.Status = 2 AND r.Status = 2 ORDER BY d.District_name;
