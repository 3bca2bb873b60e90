INSERT INTO UserProfile (Login, XML) VALUES (suser_sname(), @XML)
ON CONFLICT (Login) DO UPDATE SET XML = excluded.XML;
