-- The poll database (SQLite). The start and test commands make App_Data/sellerex.db from it.
-- Dates are text that Convert.ToDateTime reads; yes/no fields are BIT.
create table xh_config (UserName text, password text, WebUrl text, WebName text, SystemUrl text,
  RestrictIP bit, AllowView bit, refuseTime integer);
create table xh_subject (id integer primary key autoincrement, subject text, qx text);
create table xh_title (id integer primary key autoincrement, sid integer, title text, vcount integer default 0);
create table xh_question (id integer primary key autoincrement, sid integer, tid integer, question text, ps integer default 0);
create table xh_ip (id integer primary key autoincrement, sid integer, ip text, vtime text);

-- The first admin account: admin / admin (the password as SHA1, as admin_admin.aspx stores it).
insert into xh_config values ('admin', 'D033E22AE348AEB5660FC2140AEC35850C4DA997',
  'http://127.0.0.1:8080/', '投票系统', 'http://127.0.0.1:8080/', 1, 0, 24);

insert into xh_subject (subject, qx) values ('网站满意度调查', '2099-12-31 00:00:00');
insert into xh_title (sid, title) values (1, '你最常用的栏目');
insert into xh_question (sid, tid, question) values (1, 1, '新闻'), (1, 1, '下载'), (1, 1, '论坛');
insert into xh_title (sid, title) values (1, '你觉得网站速度如何');
insert into xh_question (sid, tid, question) values (1, 2, '快'), (1, 2, '慢');

insert into xh_subject (subject, qx) values ('已结束的调查', '2020-01-01 00:00:00');
insert into xh_title (sid, title) values (2, '旧问题');
insert into xh_question (sid, tid, question) values (2, 3, '是'), (2, 3, '否');
