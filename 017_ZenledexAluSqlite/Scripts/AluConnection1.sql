-- aluconnections.sqlite (and the shared remote database.sqlite), version 1: joints, their parts
-- and cuts, and the beams a T-joint fits.
CREATE TABLE IF NOT EXISTS meta (
    key TEXT PRIMARY KEY NOT NULL,
    value TEXT
);

CREATE TABLE connections (
    uid TEXT PRIMARY KEY NOT NULL,
    name TEXT NOT NULL,
    type TEXT NOT NULL,
    status INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE parts (
    uid TEXT PRIMARY KEY NOT NULL,
    filename TEXT NOT NULL,
    boxcorner1x REAL NOT NULL, boxcorner1y REAL NOT NULL, boxcorner1z REAL NOT NULL,
    boxcorner2x REAL NOT NULL, boxcorner2y REAL NOT NULL, boxcorner2z REAL NOT NULL,
    status INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE connectionparts (
    connectionuid TEXT NOT NULL REFERENCES connections (uid) ON DELETE CASCADE ON UPDATE CASCADE,
    partuid TEXT NOT NULL REFERENCES parts (uid) ON DELETE CASCADE ON UPDATE CASCADE,
    key TEXT NOT NULL,
    originx REAL NOT NULL, originy REAL NOT NULL, originz REAL NOT NULL,
    axisxx REAL NOT NULL, axisxy REAL NOT NULL, axisxz REAL NOT NULL,
    axisyx REAL NOT NULL, axisyy REAL NOT NULL, axisyz REAL NOT NULL,
    axiszx REAL NOT NULL, axiszy REAL NOT NULL, axiszz REAL NOT NULL
);

CREATE TABLE extrudedcuts (
    uid TEXT PRIMARY KEY NOT NULL,
    connectionuid TEXT NOT NULL REFERENCES connections (uid) ON DELETE CASCADE ON UPDATE CASCADE,
    key TEXT NOT NULL,
    depth REAL NOT NULL,
    sketchfacerootx REAL NOT NULL, sketchfacerooty REAL NOT NULL, sketchfacerootz REAL NOT NULL,
    sketchfacenormalx REAL NOT NULL, sketchfacenormaly REAL NOT NULL, sketchfacenormalz REAL NOT NULL
);

-- NULL in a name, grid size or angle column matches any beam.
CREATE TABLE tconnections (
    uid TEXT PRIMARY KEY NOT NULL REFERENCES connections (uid) ON DELETE CASCADE ON UPDATE CASCADE,
    endbeammanufacturer TEXT NOT NULL,
    endbeamslotsize TEXT NOT NULL,
    endbeamgridsize TEXT,
    endbeamname TEXT,
    crossbeammanufacturer TEXT NOT NULL,
    crossbeamslotsize TEXT NOT NULL,
    crossbeamgridsize TEXT,
    crossbeamname TEXT,
    endisslot INTEGER NOT NULL,
    crossisslot INTEGER NOT NULL,
    angle REAL
);

INSERT INTO meta VALUES ('AluConnectionsVersion', '1');
