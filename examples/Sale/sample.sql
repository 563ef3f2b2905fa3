-- Sample store data for the example sale. Dates as 'yyyy-MM-dd HH:mm:ss'.
INSERT INTO tc_store VALUES ('S01', 'Sample Store', 'B01', 'Sample Buyer');
INSERT INTO tc_style (style, style_name, attrib1, attrib2) VALUES ('ST01', 'Shirt', 'BR', 'SUM'), ('ST02', 'Trousers', 'BR', 'WIN'), ('ST03', 'Socks', 'BR', 'SUM');
INSERT INTO tc_attrib VALUES ('1', 'BR', 'Brand R'), ('2', 'SUM', 'Summer');
INSERT INTO tc_sku (sku, style, clr, size, ClrName, SizeName, skuout) VALUES
    ('A1001', 'ST01', '01', 'M', 'White', 'Medium', 'X1001'),
    ('A1002', 'ST01', '02', 'L', 'Blue', 'Large', 'X1002'),
    ('B2001', 'ST02', '01', 'M', 'Black', 'Medium', 'X2001'),
    ('C3001', 'ST03', '01', 'F', 'Grey', 'Free', 'X3001');
INSERT INTO tc_styleprice (style, store, fprice) VALUES ('ST01', 'S01', 200), ('ST02', 'S01', 100), ('ST03', 'S01', 30),
    ('ST01', 'B01', 190), ('ST02', 'B01', 95), ('ST03', 'B01', 28);
INSERT INTO tc_customer VALUES ('C001', 'V001', 1, 1, '0001', '2099-12-31 23:59:59');
INSERT INTO tc_vip VALUES (1, 'Gold', 1000);
INSERT INTO tc_custlevelbrand VALUES (1, 'BR', 0.95, 0.98);
-- a temporary promotion: A1001 at 10% off
INSERT INTO TDefPosDisSku VALUES (1, 'Shirt week', '2000-01-01 00:00:00', '2099-12-31 23:59:59', 1, 0.9, 0, 'S01', 'A1001');
INSERT INTO tc_posdiscount (id, name, Describe, Message, Datebegin, Dateend, Vipcondition, Skucondition, Exestyle, Execontent, Novipdiscount, distype, store) VALUES
    -- single-item: trousers at 15% off
    (1, 'Trousers', 'single', '15% off trousers', '2000-01-01 00:00:00', '2099-12-31 23:59:59', '', 'select 1 from tc_sku where style=''ST02''', 1, '0.85', 0, 1, 'S01'),
    -- combination: two shirts at list price, 20 off
    (2, 'Two shirts', 'combination', '20 off two shirts', '2000-01-01 00:00:00', '2099-12-31 23:59:59', '', 'td_saled_dt.qty >= 2 and tc_style.style = ''ST01''', 3, '20', 0, 2, 'S01'),
    -- whole bill: 50 off from 500
    (3, 'Bill 500', 'whole bill', '50 off from 500', '2000-01-01 00:00:00', '2099-12-31 23:59:59', '', 'td_saled.t_amount >= 500', 3, '50', 0, 3, 'S01');
