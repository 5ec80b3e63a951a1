-- Stand-in for the ERP's company database: the ERP's and the host's tables that the add-on
-- reads or writes, with just the columns it uses.
CREATE TABLE OWOR (DocEntry INT PRIMARY KEY, Status VARCHAR(1), U_PMX_PPRD VARCHAR(254));
CREATE TABLE OIGE (DocEntry INT PRIMARY KEY, DocDate DATE);
CREATE TABLE IGE1 (DocEntry INT, BaseEntry INT, BaseType VARCHAR(20));
CREATE TABLE IGN1 (DocEntry INT, LineNum INT, ObjType VARCHAR(20), BaseEntry INT, BaseType VARCHAR(20));
CREATE TABLE IBT1 (BatchNum VARCHAR(36), BaseEntry INT, BaseLinNum INT, BaseType VARCHAR(20));
CREATE TABLE ORDR (DocEntry INT PRIMARY KEY);
CREATE TABLE OINV (DocEntry INT PRIMARY KEY, DocNum INT, CardCode VARCHAR(15), DocDate DATE, DocTotal NUMERIC(19, 2));
CREATE TABLE CUFD (TableID VARCHAR(20), AliasID VARCHAR(50), Descr VARCHAR(80), EditSize INT, Dflt VARCHAR(254));
CREATE TABLE PMX_EXTE (Code VARCHAR(20) PRIMARY KEY, Name VARCHAR(254), ExtensionTypeCode VARCHAR(20), Type VARCHAR(254));
CREATE TABLE PMX_ITRI (ItemCode VARCHAR(50), BatchNumber VARCHAR(36), InternalBatchNumber VARCHAR(36));
CREATE TABLE PMX_INVT (LogUnitIdentKey INT, QualityStatusCode VARCHAR(20));
