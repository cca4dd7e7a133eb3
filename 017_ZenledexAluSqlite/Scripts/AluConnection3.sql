-- Version 3: the history of local changes not yet shared with the remote database.
CREATE TABLE modificationhistory (
    id INTEGER PRIMARY KEY,
    type TEXT NOT NULL,
    uid TEXT NOT NULL
);

UPDATE meta SET value = '3' WHERE key = 'AluConnectionsVersion';
