-- WealthERP MF order entry: schema and seed (SQLite)
CREATE TABLE USER_MASTER (sUserId, sGroupId, sUniqueId, bOdinUser, nXPlazaGroupId, nProductAllowed);
INSERT INTO USER_MASTER VALUES ('C1001', 'G1', 'WC1001', 1, 1, 3), ('C1002', 'G1', 'WC1002', 0, 1, 2),
    ('C1003', 'G2', 'WC1003', 0, 1, 1), ('A001', 'G1', 'WA0001', 0, 1, 0), ('A002', 'G1', 'WA0002', 0, 1, 0);
CREATE TABLE USER_ACL (sUserId, nACLId);
INSERT INTO USER_ACL VALUES ('A001', 101);
CREATE TABLE USER_FOLIO (sUserId, sGroupId, sAMCCode, sFolioNo);
INSERT INTO USER_FOLIO VALUES ('C1001', 'G1', 'ALPHA', '1234567'), ('C1001', 'G1', 'BETA', '7654321'),
    ('C1002', 'G1', 'ALPHA', '2223334');
CREATE TABLE EXCHANGE_MASTER (nExchangeCode, sExchangeName, bClientAllowed);
INSERT INTO EXCHANGE_MASTER VALUES (1, 'NSE', 1), (2, 'BSE', 0);
CREATE TABLE OPTION_MASTER (nExchangeCode, sOptionCode, sOptionName);
INSERT INTO OPTION_MASTER VALUES (1, 'G', 'Growth'), (1, 'D', 'Dividend'), (2, 'G', 'Growth'), (2, 'R', 'Reinvest');
CREATE TABLE SCHEME_MASTER (nExchangeCode, sAMCCode, sAMCSchemeCode, sOptionCode, sISIN, sSchemeCode, sSchemeName,
    nMinAmount, sTransTypes, nXPlazaGroupId);
INSERT INTO SCHEME_MASTER VALUES
    (1, 'ALPHA', 'EQ', 'G', 'INA1', 'ALPHAEQG', 'Alpha Equity Growth', 5000, 'PR', 1),
    (1, 'ALPHA', 'EQ', 'D', 'INA2', 'ALPHAEQD', 'Alpha Equity Dividend', 5000, 'PR', 1),
    (1, 'BETA', 'LIQ', 'G', 'INB1', 'BETALIQG', 'Beta Liquid Growth', 1000, 'P', 1),
    (2, 'ALPHA', 'EQ', 'G', 'INA1', 'ALPHAEQGB', 'Alpha Equity Growth', 1000, 'PR', 1);
CREATE TABLE MF_ORDER (nOrderNo INTEGER PRIMARY KEY AUTOINCREMENT, sUserId, sGroupId, sAdminWAUserId,
    sClientIPAddress, sServerIPAddress, sAllocationMode, sFolioNo, nExchangeCode,
    sSchemeCode, sAMCCode, sTransactionType, sRemarks, sCloseAccount, sRedeemOption,
    nUnits, nAmount, nOldAmount, bXPlaza, sOrderDate, sLastUpdateTime);
INSERT INTO MF_ORDER VALUES (1, 'C1001', 'G1', '', '127.0.0.1', '127.0.0.1', 'P', '1234567', 1, 'ALPHAEQG', 'ALPHA',
    'P', '', NULL, NULL, 0, 10000, NULL, 1, '2026-01-05', '2026-01-05 10:00:00.000');
CREATE TABLE RMS_LIMIT (sUserId, sGroupId, nSegment, nAvailableBalance);
INSERT INTO RMS_LIMIT VALUES ('C1001', 'G1', 2, 75000);
CREATE TABLE MSG_MASTER (sMsgCode, sMsgText);
INSERT INTO MSG_MASTER VALUES ('WA287', 'Invalid client id.'), ('WA291', 'Mutual funds are not allowed for the client.'),
    ('MF46', 'Order placed.'), ('MF126', 'The request failed: check the details.'), ('MF145', 'Order modified.'),
    ('MF155', 'Invalid scheme details.'), ('MF202', 'No scheme for these details and transaction.'),
    ('MF203', 'Amount below the scheme minimum.'), ('MF204', 'Folio number needed.'),
    ('MF205', 'Units or amount must be above zero.'), ('MF206', 'Duplicate order.'),
    ('MF207', 'The order has changed since it was opened.'), ('MF208', 'Please confirm your order for');
