-- Version 2: foot joints and the beams they fit.
CREATE TABLE feet (
    uid TEXT PRIMARY KEY NOT NULL REFERENCES connections (uid) ON DELETE CASCADE ON UPDATE CASCADE,
    beammanufacturer TEXT NOT NULL,
    beamslotsize TEXT NOT NULL,
    beamgridsize TEXT,
    beamname TEXT
);

UPDATE meta SET value = '2' WHERE key = 'AluConnectionsVersion';
