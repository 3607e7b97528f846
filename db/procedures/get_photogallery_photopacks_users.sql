-- get_photogallery_photopacks_users (Compass's photo pack pages): the Compass users as editors, by @mode: All (every active user),
-- ByID (the user whose id is @id) or ByUserID (the user whose user id is @userid).
SELECT ID AS compass_user_id, firstname || ' ' || lastname AS compass_user_name, userid
FROM users
WHERE (@mode = 'All' AND IFNULL(active, 1) = 1) OR (@mode = 'ByID' AND ID = @id) OR (@mode = 'ByUserID' AND userid = @userid)
ORDER BY firstname, lastname;
