-- The MariaDB tables of the code on MySqlConnector (Elsavel/relate_contenttypes.asp.cs reads the WordPress posts and
-- their attachments); the start command and the tests lay them out in the database `syrovia`.
CREATE TABLE IF NOT EXISTS wp_posts (
    ID bigint unsigned NOT NULL AUTO_INCREMENT PRIMARY KEY,
    post_parent bigint unsigned NOT NULL DEFAULT 0,
    post_title text NOT NULL DEFAULT '',
    post_excerpt text NOT NULL DEFAULT '',
    post_status varchar(20) NOT NULL DEFAULT 'publish',
    post_type varchar(20) NOT NULL DEFAULT 'post',
    post_date datetime NOT NULL DEFAULT '2000-01-01 00:00:00',
    guid varchar(255) NOT NULL DEFAULT ''
);
