-- insert_compass_user (compass_user_manager): a new Compass user; returns the new id.
INSERT INTO users (firstname, lastname, userid, password, active) VALUES (@FirstName, @LastName, @UserID, @Password, 1);
SELECT last_insert_rowid() AS id;
