-- storage_server holds one row only, as the SQL Server trigger StorageServerInsertTrigger enforces.
CREATE TRIGGER [StorageServerInsertTrigger] AFTER INSERT ON [storage_server]
WHEN (SELECT COUNT(*) FROM [storage_server]) > 1
BEGIN
    SELECT RAISE(ABORT, 'Only one storage server is supported.');
END;
