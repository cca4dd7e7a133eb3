-- aluframe.sqlite, version 1: the user's last choices per dialog control.
CREATE TABLE IF NOT EXISTS meta (
    key TEXT PRIMARY KEY NOT NULL,
    value TEXT
);

CREATE TABLE userinput (
    context TEXT NOT NULL,
    control TEXT NOT NULL,
    precondition TEXT NOT NULL,
    value TEXT,
    UNIQUE (context, control, precondition)
);

INSERT INTO meta VALUES ('AluFrameVersion', '1');
