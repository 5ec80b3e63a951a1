DROP VIEW IF EXISTS PMX_LW_INVOICE_EXPORT
GO
CREATE VIEW PMX_LW_INVOICE_EXPORT AS
SELECT DocEntry,
    CONCAT('INV', DocNum, '.xml') AS FileName,
    'InvoiceExport' AS ExportPath,
    'Invoice.rpt' AS CrystalReportPath,
    'Y' AS PDFFile,
    CONCAT('<Invoice><DocNum>', DocNum, '</DocNum><CardCode>', CardCode, '</CardCode><DocDate>', DocDate,
        '</DocDate><DocTotal>', DocTotal, '</DocTotal></Invoice>') AS Content
FROM OINV
WHERE COALESCE(U_PMX_LW_XML, 'N') = 'N'
