/*
 * xUnit tests for SQLiteHelper's table creation, single statements, transactions and queries. Each
 * test instance owns its own temporary directory, and NewDb hands out numbered database files
 * inside it, so no test sees another's data. Results are read back through QueryData, and Dispose
 * removes the directory after each test.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Xunit;

namespace page.Tests
{
    public class SQLiteHelperTests : IDisposable
    {
        /// <summary>
        /// Created per instance; xUnit builds a new instance for each test, so every test gets its
        /// own directory.
        /// </summary>
        private readonly string dir = Directory.CreateTempSubdirectory("page").FullName;
        private int files;

        //每个测试用新的数据库文件
        private string NewDb()
        {
            return Path.Combine(dir, (++files) + ".db");
        }

        private static List<string> Columns(string table, string db)
        {
            return QueryRows("PRAGMA table_info(" + table + ")", db).Select(r => (string)r["name"]).ToList();
        }

        private static List<DataRow> QueryRows(string sql, string db)
        {
            return SQLiteHelper.QueryData(sql, db).Rows.Cast<DataRow>().ToList();
        }

        private string NewGoodsDb()
        {
            string db = NewDb();
            SQLiteHelper.CreateTable(db);
            return db;
        }

        public void Dispose()
        {
            // Pooled connections can keep the database files open, which would make the recursive
            // delete fail.
            SQLiteConnection.ClearAllPools();
            Directory.Delete(dir, true);
        }

        [Fact]
        public void CreateDp_Table_creates_shop_table_with_state_default_0()
        {
            string db = NewDb();
            SQLiteHelper.CreateDp_Table(db);
            Assert.Equal(12, Columns("Dp_Info", db).Count);
            SQLiteHelper.CUDData("insert into Dp_Info(Dp_id) values('d1')", db);
            // Inserting only Dp_id leaves ShouQuan_state at its default, which comes back as the
            // string "0", not a number.
            Assert.Equal("0", QueryRows("select ShouQuan_state from Dp_Info", db).Single()[0]);
        }

        [Fact]
        public void CreateTable_creates_goods_table_on_given_and_default_database()
        {
            string db = NewGoodsDb();
            // CreateTable() with no argument targets the static dataBaseName, so a fresh file is
            // assigned before calling it.
            SQLiteHelper.dataBaseName = NewDb();
            SQLiteHelper.CreateTable();
            List<string> columns = Columns("goods", db);
            Assert.Equal(59, columns.Count);
            // Both paths must produce the same 59 columns in the same order.
            Assert.Equal(columns, Columns("goods", SQLiteHelper.dataBaseName));
            SQLiteHelper.CUDData("insert into goods(goods_id) values('g1')", db);
            DataRow row = QueryRows("select issue_state, issue_result from goods", db).Single();
            // Both issue columns default to the text "0" when an insert leaves them out.
            Assert.Equal(new object[] { "0", "0" }, row.ItemArray);
        }

        [Fact]
        public void CreateMail_Table_creates_mail_table()
        {
            string db = NewDb();
            SQLiteHelper.CreateMail_Table(db);
            Assert.Equal(new[] { "id", "title", "xuhao", "save_time", "state" }, Columns("Mail_Info", db));
        }

        [Fact]
        public void Creating_a_table_that_exists_throws()
        {
            string db = NewGoodsDb();
            Assert.Throws<SQLiteException>(() => SQLiteHelper.CreateTable(db));
        }

        [Fact]
        public void CUDData_is_true_when_a_row_changed_and_false_when_none_did()
        {
            string db = NewGoodsDb();
            Assert.True(SQLiteHelper.CUDData("insert into goods(goods_id) values('g1')", db));
            // An update matching no row changes nothing, so CUDData reports false rather than
            // throwing.
            Assert.False(SQLiteHelper.CUDData("update goods set goods_no='n' where goods_id='none'", db));
        }

        [Fact]
        public void QueryTran_runs_all_statements()
        {
            string db = NewGoodsDb();
            Assert.True(SQLiteHelper.QueryTran(new List<string> {
                "insert into goods(goods_id) values('g1')",
                "update goods set goods_no='n1' where goods_id='g1'" }, db));
            // The update runs after the insert in list order, so it sees the new row.
            Assert.Equal("n1", QueryRows("select goods_no from goods", db).Single()[0]);
        }

        [Fact]
        public void QueryTran_and_QueryTran_new_leave_nothing_and_throw_when_one_statement_fails()
        {
            string db = NewGoodsDb();
            // The second statement names a table that doesn't exist, so it fails after the first
            // insert has already run.
            List<string> list = new List<string> { "insert into goods(goods_id) values('g1')", "insert into nothing values(1)" };
            List<int> ids = new List<int>();
            Assert.Throws<SQLiteException>(() => SQLiteHelper.QueryTran(list, db));
            Assert.Throws<SQLiteException>(() => SQLiteHelper.QueryTran_new(list, db, ref ids));
            // Neither call leaves the g1 insert behind, because each batch is undone as a whole.
            Assert.Empty(QueryRows("select * from goods", db));
        }

        [Fact]
        public void ExecuteSql_returns_new_id_for_insert_and_changed_rows_for_update()
        {
            string db = NewGoodsDb();
            SQLiteHelper.CUDData("insert into goods(goods_id) values('g0')", db);
            int id = SQLiteHelper.ExecuteSql("insert into goods(goods_id, goods_price) values(@id, @price); select last_insert_rowid()",
                new List<SQLiteParameter> { new SQLiteParameter("@id", "g1"), new SQLiteParameter("@price", "9.9") }, db);
            // g0 took rowid 1, so the parameterized insert gets id 2.
            Assert.Equal(2, id);
            Assert.Equal("9.9", QueryRows("select goods_price from goods where id=2", db).Single()[0]);
            // Without a trailing select, ExecuteSql returns the changed-row count; this update has
            // no where clause, so both rows count, giving 2.
            Assert.Equal(2, SQLiteHelper.ExecuteSql("update goods set goods_no=@no",
                new List<SQLiteParameter> { new SQLiteParameter("@no", "n") }, db));
        }

        [Fact]
        public void QueryData_returns_rows_and_columns()
        {
            string db = NewGoodsDb();
            SQLiteHelper.CUDData("insert into goods(goods_id, goods_titile) values('g1', 'shirt')", db);
            DataTable dt = SQLiteHelper.QueryData("select goods_id, goods_titile from goods", db);
            Assert.Equal("goods_titile", dt.Columns[1].ColumnName);
            Assert.Equal(new object[] { "g1", "shirt" }, dt.Rows.Cast<DataRow>().Single().ItemArray);
        }

        [Fact]
        public void Add_ziduan_adds_a_column()
        {
            string db = NewDb();
            SQLiteHelper.CreateMail_Table(db);
            SQLiteHelper.Add_ziduan("Mail_Info", "remark", db);
            Assert.Equal("remark", Columns("Mail_Info", db).Last());
        }

        [Fact]
        public void QueryTran_new_returns_the_ids_of_its_inserts()
        {
            string db = NewGoodsDb();
            List<int> ids = new List<int>();
            Assert.True(SQLiteHelper.QueryTran_new(new List<string> {
                "insert into goods(goods_id) values('g1'); select last_insert_rowid()",
                "update goods set goods_no='n1'",
                "insert into goods(goods_id) values('g2'); select last_insert_rowid()" }, db, ref ids));
            // Only statements ending in select last_insert_rowid() add an id, so the update
            // contributes nothing and the two inserts give 1 and 2.
            Assert.Equal(new List<int> { 1, 2 }, ids);
            // The update ran before g2 existed, so only g1 has goods_no n1; g1 plus g2 make two
            // rows.
            Assert.Equal(2, QueryRows("select * from goods where goods_no='n1' or goods_id='g2'", db).Count);
        }
    }
}
