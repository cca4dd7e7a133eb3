-- Seed of the profile database, reference profiles with dimensions in metres. profiles.sqlite is made from it:
--   sqlite3 -cmd "PRAGMA page_size=512;" profiles.sqlite < profiles.sql
-- BeamType is the NcBeamType value: 0 I, 3 U, 5 L.
CREATE TABLE TypeEntries(BeamType INTEGER,PRIMARY KEY(BeamType));
CREATE TABLE ProfileDatabaseEntries(Id INTEGER,Name  TEXT,Standard  TEXT,BeamType INTEGER,Height  REAL,Width  REAL,FlangeThickness  REAL,WebThickness  REAL,WeightPerMeter  REAL,FOREIGN KEY(BeamType) REFERENCES TypeEntries(BeamType),PRIMARY KEY(Id));
INSERT INTO TypeEntries VALUES (0),(3),(5);
INSERT INTO ProfileDatabaseEntries VALUES
 (1,'IPE 100','EN',0,0.100,0.055,0.0057,0.0041,8.1),
 (2,'IPE 200','EN',0,0.200,0.100,0.0085,0.0056,22.4),
 (3,'HEA 100','EN',0,0.096,0.100,0.0080,0.0050,16.7),
 (4,'HEB 100','EN',0,0.100,0.100,0.0100,0.0060,20.4),
 (5,'UPN 100','EN',3,0.100,0.050,0.0085,0.0060,10.6),
 (6,'L 50x5','EN',5,0.050,0.050,0.0050,0.0050,3.77);
