-- Standard parts cache of StdPartDb: one row per part in parts, its id in the table of its domain (columns in the
-- order of StdPartDb.Domains, then uid), its text and real dimensions by key. Runs on every start: safe to repeat.
CREATE TABLE IF NOT EXISTS parts (uid INTEGER PRIMARY KEY, path TEXT NOT NULL, domain TEXT NOT NULL, partIndex INTEGER NOT NULL);
CREATE TABLE IF NOT EXISTS steps (region TEXT NOT NULL, standard TEXT NOT NULL, series TEXT NOT NULL, size TEXT NOT NULL,
    uid INTEGER PRIMARY KEY REFERENCES parts ON DELETE CASCADE);
CREATE TABLE IF NOT EXISTS screws (region TEXT NOT NULL, standard TEXT NOT NULL, thread TEXT NOT NULL, length TEXT NOT NULL,
    material TEXT NOT NULL, surface TEXT NOT NULL, tip TEXT NOT NULL, uid INTEGER PRIMARY KEY REFERENCES parts ON DELETE CASCADE);
CREATE TABLE IF NOT EXISTS nuts (region TEXT NOT NULL, standard TEXT NOT NULL, thread TEXT NOT NULL, material TEXT NOT NULL,
    surface TEXT NOT NULL, uid INTEGER PRIMARY KEY REFERENCES parts ON DELETE CASCADE);
CREATE TABLE IF NOT EXISTS washers (region TEXT NOT NULL, standard TEXT NOT NULL, screwdiameter TEXT NOT NULL, material TEXT NOT NULL,
    surface TEXT NOT NULL, uid INTEGER PRIMARY KEY REFERENCES parts ON DELETE CASCADE);
CREATE TABLE IF NOT EXISTS textDims (uid INTEGER NOT NULL REFERENCES parts ON DELETE CASCADE, key TEXT NOT NULL, value TEXT NOT NULL,
    PRIMARY KEY (uid, key));
CREATE TABLE IF NOT EXISTS realDims (uid INTEGER NOT NULL REFERENCES parts ON DELETE CASCADE, key TEXT NOT NULL, value REAL NOT NULL,
    PRIMARY KEY (uid, key));
