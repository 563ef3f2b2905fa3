-- 门店数据库（SQLite）。日期一律存为 'yyyy-MM-dd HH:mm:ss' 文本。
CREATE TABLE tc_store (store TEXT PRIMARY KEY, st_name TEXT, buyer_id TEXT, storebuyer TEXT);
CREATE TABLE sys_user (user_id TEXT PRIMARY KEY, user_name TEXT, password TEXT);
CREATE TABLE sys_parm (pid TEXT, pvalue TEXT);
CREATE TABLE tc_style (style TEXT PRIMARY KEY, style_name TEXT, attrib1 TEXT, attrib2 TEXT, attrib3 TEXT, attrib4 TEXT, attrib5 TEXT, attrib6 TEXT, attrib7 TEXT, attrib8 TEXT, attrib9 TEXT, attrib10 TEXT, attrib11 TEXT, attrib12 TEXT, attrib13 TEXT, attrib14 TEXT, attrib15 TEXT, attrib16 TEXT, attrib17 TEXT, attrib18 TEXT, attrib19 TEXT, attrib20 TEXT);
-- 属性值的显示名：attribno 为 1 至 20
CREATE TABLE tc_attrib (attribno TEXT, code TEXT, name TEXT);
-- skuout 为外箱条码
CREATE TABLE tc_sku (sku TEXT PRIMARY KEY, style TEXT, clr TEXT, size TEXT, ClrName TEXT, SizeName TEXT, skuout TEXT);
CREATE TABLE tc_styleprice (style TEXT, store TEXT, fprice REAL, fob REAL, convip REAL, pot REAL);
CREATE TABLE tc_customer (card_no TEXT PRIMARY KEY, vipno TEXT, disc_type INTEGER, sex INTEGER, vipcount TEXT, valid_date TEXT);
CREATE TABLE tc_vip (disc_type INTEGER, type_name TEXT, up_amount REAL);
CREATE TABLE tc_custlevelbrand (disc_type INTEGER, brand TEXT, discount1 REAL, discount2 REAL);
CREATE TABLE TDefDiscount (id INTEGER, viptype INTEGER, normaldis REAL, twicedis REAL);
-- distype：1 单品，2 组合，3 整单；posid 为空时适用于所有收银机
CREATE TABLE tc_posdiscount (id INTEGER, name TEXT, Describe TEXT, Message TEXT, Datebegin TEXT, Dateend TEXT,
    Vipcondition TEXT, Skucondition TEXT, Exestyle INTEGER, Execontent TEXT, Novipdiscount INTEGER,
    distype INTEGER, store TEXT, posid TEXT);
CREATE TABLE TDefPosDisSku (flowno INTEGER, posdisname TEXT, datebeg TEXT, dateend TEXT, exetype INTEGER,
    execontent REAL, novipdisc INTEGER, store TEXT, sku TEXT);
CREATE TABLE td_saled (ref_no TEXT, op_date TEXT, store TEXT, vipno TEXT, t_qty INTEGER, t_amount REAL, opr TEXT,
    post_date TEXT, state INTEGER, remark TEXT, transstate INTEGER, payway INTEGER, payamount REAL,
    ticketamount REAL, ticketfamount REAL, DisModified INTEGER, flag INTEGER);
CREATE TABLE td_saled_dt (ref_no TEXT, line INTEGER, sku TEXT, qty INTEGER, price REAL, fprice REAL, amount REAL,
    discount REAL, sales TEXT, style TEXT, clr TEXT, size TEXT, style_name TEXT, SizeName TEXT, ClrName TEXT,
    skustatus INTEGER, MyStatus INTEGER, MyStatusText TEXT, Ishand INTEGER);
CREATE TABLE td_saled_dt1 (ref_no TEXT, line INTEGER, payway INTEGER, paynum REAL);
-- 卡抵价
CREATE TABLE td_saled_dt1ys (ref_no TEXT, line INTEGER, payway INTEGER, paynum REAL);
