-- Section database, version 1: sections made of loops of line and arc segments.
CREATE TABLE IF NOT EXISTS meta (
    key TEXT PRIMARY KEY NOT NULL,
    value TEXT
);

CREATE TABLE sections (
    uid TEXT PRIMARY KEY NOT NULL
);

CREATE TABLE sectionsegments (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    sectionuid TEXT NOT NULL REFERENCES sections (uid) ON DELETE CASCADE ON UPDATE CASCADE,
    loopindex INTEGER NOT NULL,
    segmentindex INTEGER NOT NULL
);

CREATE TABLE sectionlines (
    id INTEGER PRIMARY KEY NOT NULL REFERENCES sectionsegments (id) ON DELETE CASCADE ON UPDATE CASCADE,
    startx REAL NOT NULL, starty REAL NOT NULL, startz REAL NOT NULL,
    endx REAL NOT NULL, endy REAL NOT NULL, endz REAL NOT NULL
);

CREATE TABLE sectionarcs (
    id INTEGER PRIMARY KEY NOT NULL REFERENCES sectionsegments (id) ON DELETE CASCADE ON UPDATE CASCADE,
    centerx REAL NOT NULL, centery REAL NOT NULL, centerz REAL NOT NULL,
    negativedirection INTEGER NOT NULL,
    startx REAL NOT NULL, starty REAL NOT NULL, startz REAL NOT NULL,
    endx REAL NOT NULL, endy REAL NOT NULL, endz REAL NOT NULL,
    axisx REAL NOT NULL, axisy REAL NOT NULL, axisz REAL NOT NULL
);

INSERT INTO meta VALUES ('SectionsVersion', '1');
