-- Sample data for tries: application HOME with one device (address 1) whose ch1 is the whole house.
-- Readings are dated back from the moment the script runs: a reading every 30 seconds over the last three hours
-- and an hourly row for each of the last 60 days, plus one hourly row in each of 2009-2014.
--   sqlite3 monitor.db < schema.sql && sqlite3 monitor.db < sample.sql
INSERT INTO applications (applicationid, totalpanelchannel, kwhcost1, monthlyconsumptiontarget) VALUES ('HOME', '11', 0.2, 600);
INSERT INTO applicationinfo VALUES ('HOME', 1, 'TRUE',
    'House', 'Heating', 'Kitchen', 'Lights', 'Washer', 'Office', 'Garage',
    '', '', '', '', '', '', '',
    'Whole house', 'Heat pump', 'Kitchen sockets', 'All lights', 'Washing machine', 'Office sockets', 'Garage sockets');

WITH RECURSIVE m(n) AS (SELECT 1 UNION ALL SELECT n + 1 FROM m WHERE n < 360)
INSERT INTO monitordata_minute (deviceaddress, date, ch1watt, ch2watt, aux1watt, aux2watt, aux3watt, aux4watt, aux5watt,
    ch1kwh, ch2kwh, aux1kwh, aux2kwh, aux3kwh, aux4kwh, aux5kwh, volt, ch1amps, ch2amps)
SELECT 1, datetime('now', 'localtime', '-' || ((360 - n) * 30) || ' seconds'),
    1200 + n % 7 * 50, 400 + n % 5 * 20, 150, 80, 60, 40, 20,
    n * 0.01, n * 0.0035, n * 0.00125, n * 0.00065, n * 0.0005, n * 0.00035, n * 0.00015,
    230, 5.2 + n % 7 * 0.2, 1.7 + n % 5 * 0.1
FROM m;

WITH RECURSIVE h(n) AS (SELECT 0 UNION ALL SELECT n + 1 FROM h WHERE n < 60 * 24 - 1)
INSERT INTO monitordata_hourly (deviceaddress, date, ch1kwh, ch2kwh, aux1kwh, aux2kwh, aux3kwh, aux4kwh, aux5kwh)
SELECT 1, strftime('%Y-%m-%d %H:00:00', 'now', 'localtime', '-' || n || ' hours'),
    0.8 + n % 24 * 0.05, 0.4, 0.15, 0.08, 0.06, 0.04, 0.02
FROM h;

INSERT INTO monitordata_hourly (deviceaddress, date, ch1kwh, ch2kwh, aux1kwh, aux2kwh, aux3kwh, aux4kwh, aux5kwh) VALUES
    (1, '2009-06-01 12:00:00', 1.0, 0.4, 0.2, 0.1, 0.1, 0.1, 0.1),
    (1, '2010-06-01 12:00:00', 1.1, 0.4, 0.2, 0.1, 0.1, 0.1, 0.1),
    (1, '2011-06-01 12:00:00', 1.2, 0.4, 0.2, 0.1, 0.1, 0.1, 0.1),
    (1, '2012-06-01 12:00:00', 1.3, 0.4, 0.2, 0.1, 0.1, 0.1, 0.1),
    (1, '2013-06-01 12:00:00', 1.4, 0.4, 0.2, 0.1, 0.1, 0.1, 0.1),
    (1, '2014-06-01 12:00:00', 1.5, 0.4, 0.2, 0.1, 0.1, 0.1, 0.1);
