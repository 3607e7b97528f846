-- MailMan.GetEmail: the e-mail template (stories category 118) whose key (Association) is @Key.
SELECT * FROM stories WHERE category = 118 AND Association = @Key COLLATE NOCASE ORDER BY id LIMIT 1;
