-- insert_compass_permission (compass_user_manager): lets user @UserID edit the Compass type @PageData.
INSERT INTO permissions (Userid, pagedata, CanAdd, CanDelete, transdate) VALUES (@UserID, @PageData, @CanAdd, @CanDelete, GETDATE());
