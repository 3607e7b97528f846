-- Compass.modify_db_akamai_access: @t0 id (0 = new row), @t1 date_created, @t2 IP, @t3 Info.
INSERT INTO akamai_access (date_created, IP, Info) SELECT @t1, @t2, @t3 WHERE IFNULL(@t0, 0) = 0;
UPDATE akamai_access SET date_created = @t1, IP = @t2, Info = @t3 WHERE id = @t0 AND @t0 > 0;
