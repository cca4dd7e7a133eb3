-- alubeams.sqlite, version 1: the beam catalogue. Child tables share only uid with beams
-- (queries use NATURAL JOIN).
CREATE TABLE IF NOT EXISTS meta (
    key TEXT PRIMARY KEY NOT NULL,
    value TEXT
);

CREATE TABLE beams (
    uid TEXT PRIMARY KEY NOT NULL,
    manufacturer TEXT NOT NULL,
    slotsize TEXT NOT NULL,
    gridsize TEXT NOT NULL,
    name TEXT NOT NULL,
    sectionwidth REAL NOT NULL,
    sectionheight REAL NOT NULL,
    filename TEXT NOT NULL,
    UNIQUE (manufacturer, slotsize, gridsize, name)
);

CREATE TABLE beamproperties (
    uid TEXT NOT NULL REFERENCES beams (uid) ON DELETE CASCADE ON UPDATE CASCADE,
    key TEXT NOT NULL,
    value TEXT
);

CREATE TABLE beamchannels (
    uid TEXT NOT NULL REFERENCES beams (uid) ON DELETE CASCADE ON UPDATE CASCADE,
    no TEXT NOT NULL,
    pointx REAL NOT NULL,
    pointy REAL NOT NULL
);

CREATE TABLE beamslots (
    uid TEXT NOT NULL REFERENCES beams (uid) ON DELETE CASCADE ON UPDATE CASCADE,
    no TEXT NOT NULL,
    pointx REAL NOT NULL,
    pointy REAL NOT NULL,
    dirx REAL NOT NULL,
    diry REAL NOT NULL,
    blocked INTEGER NOT NULL
);

INSERT INTO meta VALUES ('AluBeamsVersion', '1');
