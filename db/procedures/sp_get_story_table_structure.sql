-- sp_get_story_table_structure (Compass_Info_Entry_Builder, through Compass.Get_Compass_Table_Structure): the columns of the table
-- @tableName in their order, as INFORMATION_SCHEMA.COLUMNS gives them: table, position, name, type, nullable, character length.
SELECT @tableName AS TABLE_NAME, cid + 1 AS ORDINAL_POSITION, name AS COLUMN_NAME,
  lower(CASE WHEN instr(type, '(') > 0 THEN substr(type, 1, instr(type, '(') - 1) ELSE type END) AS DATA_TYPE,
  CASE WHEN "notnull" THEN 'NO' ELSE 'YES' END AS IS_NULLABLE,
  CASE WHEN type LIKE '%(max)' THEN -1 WHEN instr(type, '(') > 0 THEN CAST(substr(type, instr(type, '(') + 1) AS int) END AS CHARACTER_MAXIMUM_LENGTH
FROM pragma_table_info(@tableName) ORDER BY cid;
