-- WealthERP MF order entry: schema and seed (SQLite); run.sh makes WealthERP.db from it
CREATE TABLE USER_MASTER (sUserId TEXT, sGroupId TEXT, sUniqueId TEXT, bOdinUser INTEGER, nXPlazaGroupId INTEGER,
    nProductAllowed INTEGER);
INSERT INTO USER_MASTER VALUES ('C1001', 'G1', 'WC1001', 1, 1, 3), ('C1002', 'G1', 'WC1002', 0, 1, 2),
    ('C1003', 'G2', 'WC1003', 0, 1, 1), ('A001', 'G1', 'WA0001', 0, 1, 0), ('A002', 'G1', 'WA0002', 0, 1, 0);
CREATE TABLE USER_ACL (sUserId TEXT, nACLId INTEGER);
INSERT INTO USER_ACL VALUES ('A001', 101);
CREATE TABLE USER_FOLIO (sUserId TEXT, sGroupId TEXT, sAMCCode TEXT, sFolioNo TEXT);
INSERT INTO USER_FOLIO VALUES ('C1001', 'G1', 'ALPHA', '1234567'), ('C1001', 'G1', 'BETA', '7654321'),
    ('C1002', 'G1', 'ALPHA', '2223334');
CREATE TABLE EXCHANGE_MASTER (nExchangeCode INTEGER, sExchangeName TEXT, bClientAllowed INTEGER);
INSERT INTO EXCHANGE_MASTER VALUES (1, 'NSE', 1), (2, 'BSE', 0);
CREATE TABLE OPTION_MASTER (nExchangeCode INTEGER, sOptionCode TEXT, sOptionName TEXT);
INSERT INTO OPTION_MASTER VALUES (1, 'G', 'Growth'), (1, 'D', 'Dividend'), (2, 'G', 'Growth'), (2, 'R', 'Reinvest');
CREATE TABLE SCHEME_MASTER (nExchangeCode INTEGER, sAMCCode TEXT, sAMCSchemeCode TEXT, sOptionCode TEXT, sISIN TEXT,
    sSchemeCode TEXT, sSchemeName TEXT, nMinAmount REAL, sTransTypes TEXT, nXPlazaGroupId INTEGER);
INSERT INTO SCHEME_MASTER VALUES
    (1, 'ALPHA', 'EQ', 'G', 'INF001A01011', 'ALPHAEQG', 'Alpha Equity Growth', 5000, 'PR', 1),
    (1, 'ALPHA', 'EQ', 'D', 'INF001A01029', 'ALPHAEQD', 'Alpha Equity Dividend', 5000, 'PR', 1),
    (1, 'BETA', 'LIQ', 'G', 'INF002B01017', 'BETALIQG', 'Beta Liquid Growth', 1000, 'P', 1),
    (2, 'ALPHA', 'EQ', 'G', 'INF001A01011', 'ALPHAEQGB', 'Alpha Equity Growth', 1000, 'PR', 1);
CREATE TABLE MF_ORDER (nOrderNo INTEGER PRIMARY KEY AUTOINCREMENT, sUserId TEXT, sGroupId TEXT, sAdminWAUserId TEXT,
    sClientIPAddress TEXT, sServerIPAddress TEXT, sAllocationMode TEXT, sFolioNo TEXT, nExchangeCode INTEGER,
    sSchemeCode TEXT, sAMCCode TEXT, sTransactionType TEXT, sRemarks TEXT, sCloseAccount TEXT, sRedeemOption TEXT,
    nUnits REAL, nAmount REAL, nOldAmount REAL, bXPlaza INTEGER, sOrderDate TEXT, sLastUpdateTime TEXT);
INSERT INTO MF_ORDER VALUES (1, 'C1001', 'G1', '', '127.0.0.1', '127.0.0.1', 'P', '1234567', 1, 'ALPHAEQG', 'ALPHA',
    'P', '', NULL, NULL, 0, 10000, NULL, 1, '2026-01-05', '2026-01-05 10:00:00.000');
CREATE TABLE RMS_LIMIT (sUserId TEXT, sGroupId TEXT, nSegment INTEGER, nAvailableBalance REAL);
INSERT INTO RMS_LIMIT VALUES ('C1001', 'G1', 2, 75000);
CREATE TABLE MSG_MASTER (sMsgCode TEXT, sMsgText TEXT);
INSERT INTO MSG_MASTER VALUES ('WA287', 'Invalid client id.'), ('WA291', 'Mutual funds are not allowed for the client.'),
    ('MF46', 'Order placed.'), ('MF126', 'The request failed: check the details.'), ('MF145', 'Order modified.'),
    ('MF155', 'Invalid scheme details.'), ('MF202', 'No scheme for these details and transaction.'),
    ('MF203', 'Amount below the scheme minimum.'), ('MF204', 'Folio number needed.'),
    ('MF205', 'Units or amount must be above zero.'), ('MF206', 'Duplicate order.'),
    ('MF207', 'The order has changed since it was opened.'), ('MF208', 'Please confirm your order for');
