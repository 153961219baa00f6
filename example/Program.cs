/*
 * Command-line demo that creates the shop, goods and mail tables in one database file. It then
 * adds one goods row through a parameterized ExecuteSql and two more in a single QueryTran_new
 * batch, prints the new ids, and lists every goods row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using page;

namespace example
{
    //示例：在新的数据库文件里建表、添加商品并列出商品
    class Program
    {
        static int Main(string[] args)
        {
            // Exactly one argument, the database path, is required; otherwise usage goes to stderr
            // and the exit code is 1.
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- <file.db>");
                return 1;
            }
            string db = args[0];
            // The file should be new: the tests show CreateTable throws SQLiteException when goods
            // already exists.
            SQLiteHelper.CreateDp_Table(db);
            SQLiteHelper.CreateTable(db);
            SQLiteHelper.CreateMail_Table(db);

            // The trailing select last_insert_rowid() makes ExecuteSql return the new row's id
            // rather than a changed-row count.
            int id = SQLiteHelper.ExecuteSql("insert into goods(goods_id, goods_titile, goods_price) values(@id, @title, @price); select last_insert_rowid()",
                new List<SQLiteParameter> { new SQLiteParameter("@id", "1001"), new SQLiteParameter("@title", "T-shirt"), new SQLiteParameter("@price", "59.00") }, db);
            Console.WriteLine("added goods id " + id);

            List<int> listid = new List<int>();
            // Each statement's trailing select adds one id to listid, and both inserts run in one
            // transaction.
            SQLiteHelper.QueryTran_new(new List<string> {
                "insert into goods(goods_id, goods_titile, goods_price) values('1002', 'Jeans', '129.00'); select last_insert_rowid()",
                "insert into goods(goods_id, goods_titile, goods_price) values('1003', 'Cap', '25.50'); select last_insert_rowid()" }, db, ref listid);
            Console.WriteLine("added goods ids " + string.Join(", ", listid));

            DataTable dt = SQLiteHelper.QueryData("select id, goods_id, goods_titile, goods_price, issue_state from goods", db);
            foreach (DataRow row in dt.Rows)
            {
                Console.WriteLine(string.Join(" | ", row.ItemArray));
            }
            return 0;
        }
    }
}
