-- Bolt data for the bolt service stand-in: one screw standard (M12/M16), its washer and nut; lengths in mm.
CREATE TABLE data (id INTEGER PRIMARY KEY, klid TEXT, standard TEXT, standard_old TEXT);
CREATE TABLE screw (id INTEGER PRIMARY KEY, dataid INTEGER REFERENCES data(id), diameter INTEGER, length INTEGER, material TEXT, surface TEXT, description TEXT);
CREATE TABLE washer (id INTEGER PRIMARY KEY, dataid INTEGER REFERENCES data(id), diameter INTEGER, material TEXT, surface TEXT, thickness REAL, description TEXT);
CREATE TABLE nut (id INTEGER PRIMARY KEY, dataid INTEGER REFERENCES data(id), diameter INTEGER, material TEXT, surface TEXT, height REAL, description TEXT);
CREATE TABLE stdset (screw_klid TEXT, washer_klid TEXT, nut_klid TEXT);
INSERT INTO data VALUES (1, '160220400002', 'DIN EN ISO 4017', 'DIN 933'), (2, '160320100001', 'DIN EN ISO 7089', 'DIN 125'),
    (3, '160420300001', 'DIN EN ISO 4032', 'DIN 934');
INSERT INTO screw VALUES (1, 1, 12, 40, '8.8', 'tZn', 'ISO 4017 M12x40 8.8 tZn'), (2, 1, 16, 40, '8.8', 'tZn', 'ISO 4017 M16x40 8.8 tZn'),
    (3, 1, 16, 50, '8.8', 'tZn', 'ISO 4017 M16x50 8.8 tZn'), (4, 1, 16, 60, '8.8', 'tZn', 'ISO 4017 M16x60 8.8 tZn'),
    (5, 1, 16, 70, '8.8', 'tZn', 'ISO 4017 M16x70 8.8 tZn'), (6, 1, 16, 90, '8.8', 'tZn', 'ISO 4017 M16x90 8.8 tZn');
INSERT INTO washer VALUES (1, 2, 16, '300HV', 'tZn', 3, 'ISO 7089 16 300HV tZn');
INSERT INTO nut VALUES (1, 3, 16, '8', 'tZn', 13, 'ISO 4032 M16 8 tZn');
INSERT INTO stdset VALUES ('160220400002', '160320100001', '160420300001');
