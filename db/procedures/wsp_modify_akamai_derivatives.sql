-- Compass.modify_db_akamai_derivatives: @t0 id (0 = new row), @t1 akamai_callback_id, @t2 date_created,
-- @t3 audioBitRateKbps, @t4 frameHeight, @t5 frameWidth, @t6 path, @t7 videoBitRateKbps.
INSERT INTO akamai_derivatives (akamai_callback_id, date_created, audioBitRateKbps, frameHeight, frameWidth, path, videoBitRateKbps)
SELECT @t1, @t2, @t3, @t4, @t5, @t6, @t7 WHERE IFNULL(@t0, 0) = 0;
UPDATE akamai_derivatives SET akamai_callback_id = @t1, date_created = @t2, audioBitRateKbps = @t3, frameHeight = @t4,
  frameWidth = @t5, path = @t6, videoBitRateKbps = @t7 WHERE id = @t0 AND @t0 > 0;
