-- The power monitor's SQLite database (the file whose path is given on Setup.aspx).
--   sqlite3 monitor.db < schema.sql
CREATE TABLE applications (
    applicationid TEXT PRIMARY KEY,
    totalpanelchannel TEXT,          -- device address followed by the channel number (1 ch1, 2 ch2, 3-7 aux1-aux5)
    kwhcost1 REAL,
    monthlyconsumptiontarget INTEGER
);
CREATE TABLE applicationinfo (
    applicationid TEXT,
    deviceaddress INTEGER,
    isprimarydevice TEXT,
    ch1alias TEXT, ch2alias TEXT, aux1alias TEXT, aux2alias TEXT, aux3alias TEXT, aux4alias TEXT, aux5alias TEXT,
    ch1image TEXT, ch2image TEXT, aux1image TEXT, aux2image TEXT, aux3image TEXT, aux4image TEXT, aux5image TEXT,
    ch1desc TEXT, ch2desc TEXT, aux1desc TEXT, aux2desc TEXT, aux3desc TEXT, aux4desc TEXT, aux5desc TEXT
);
-- one reading a minute; the kwh columns are meter readings that keep counting up
CREATE TABLE monitordata_minute (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    deviceaddress INTEGER,
    date TEXT,
    ch1watt REAL, ch2watt REAL, aux1watt REAL, aux2watt REAL, aux3watt REAL, aux4watt REAL, aux5watt REAL,
    ch1kwh REAL, ch2kwh REAL, aux1kwh REAL, aux2kwh REAL, aux3kwh REAL, aux4kwh REAL, aux5kwh REAL,
    volt REAL, ch1amps REAL, ch2amps REAL
);
-- the energy used in each hour
CREATE TABLE monitordata_hourly (
    deviceaddress INTEGER,
    date TEXT,
    ch1kwh REAL, ch2kwh REAL, aux1kwh REAL, aux2kwh REAL, aux3kwh REAL, aux4kwh REAL, aux5kwh REAL
);
