/*
 * Static helpers over SQLite database files, each addressed by a file path passed in as the data
 * source. One group of methods creates the shop table Dp_Info, the goods table and the Mail_Info
 * table. A second group runs caller-built SQL: single writes, batches in one transaction,
 * parameterised statements and queries that return a DataTable. Every call opens its own
 * connection and closes it before returning, so no connection is shared between calls. The only
 * shared state is the static dataBaseName, which the parameterless CreateTable reads.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SQLite;
using System.Data;

namespace page
{
    /// <summary>
    /// Callers pass SQL text as whole strings. Only ExecuteSql takes parameters; every other method
    /// runs the text exactly as given.
    /// </summary>
    public class SQLiteHelper
    {
        /// <summary>
        /// Database path used only by the parameterless CreateTable. It must be set before that
        /// method is called.
        /// </summary>
        public static string dataBaseName = "";
        private static string dataName = "";

        //创建店铺信息表
        public static void CreateDp_Table(string Db_Name)
        {
            // Creates the shop table in the file named by Db_Name. With System.Data.SQLite's
            // default settings, opening a path that does not exist creates an empty database file
            // there.
            SQLiteConnection m_dbConn = new SQLiteConnection("data source=" + Db_Name);
            try
            {
                m_dbConn.Open(); //开启数据库
                StringBuilder sb = new StringBuilder();
                // No IF NOT EXISTS clause, so calling this on a database that already has Dp_Info
                // throws a SQLiteException, which the catch below passes on.
                sb.Append("CREATE TABLE Dp_Info");  //店铺表
                sb.Append("(id INTEGER PRIMARY KEY AUTOINCREMENT,");
                sb.Append("Dp_id NVARCHAR(500),");//店铺id
                sb.Append("Dp_no NVARCHAR(500),");//店铺名
                // Every column stores text, including flags such as this one whose default is the
                // string '0'. SQLite does not enforce the NVARCHAR lengths; they only set text
                // affinity.
                sb.Append("ShouQuan_state NVARCHAR(10) default('0'),");//授权状态
                sb.Append("access_token NVARCHAR(500),");//授权token
                sb.Append("code NVARCHAR(500),");//验证码
                sb.Append("expire NVARCHAR(500),");//授权时间
                sb.Append("refresh_token NVARCHAR(500),");//刷新token
                sb.Append("ShouQuanGuoqi_time NVARCHAR(500),");//授权失效时间
                sb.Append("save_time NVARCHAR(500),");//保存时间
                sb.Append("phone NVARCHAR(500),");//店铺手机号
                sb.Append("cookie NVARCHAR(500)");//授权cookie
                sb.Append(")");
                SQLiteCommand command = new SQLiteCommand(sb.ToString(), m_dbConn);//创建命令
                // For a CREATE statement the count returned here is ignored. Reaching the next
                // line means the table now exists.
                command.ExecuteNonQuery();// 返回受影响的行数
                m_dbConn.Close();//关闭数据库
                command.Dispose();
            }
            catch (Exception ex)
            {
                // Rethrows with the original stack trace, so callers see the exception from Open
                // or ExecuteNonQuery unchanged.
                throw;
            }
        }

        /// <summary>
        /// 创建现有商品表
        /// </summary>
        public static void CreateTable()
        {
            // Reads the static dataBaseName rather than taking a parameter. The schema built below
            // must stay identical to the one in CreateTable(string db_name) so that both overloads
            // produce the same goods table.
            SQLiteConnection m_dbConn = new SQLiteConnection("data source=" + dataBaseName);
            try
            {
                m_dbConn.Open();//开启数据库

                StringBuilder sb = new StringBuilder();
                // Like the other create methods, this fails if a goods table already exists in the
                // file.
                sb.Append("CREATE TABLE goods");//货源表
                sb.Append("(id INTEGER PRIMARY KEY AUTOINCREMENT,");
                sb.Append("goods_id NVARCHAR(500),");   //商品ID
                sb.Append("goods_no NVARCHAR(500),");   //商品编码
                // issue_state and issue_result default to the text '0', so rows inserted without
                // these columns start with that value.
                sb.Append("issue_state NVARCHAR(10) default('0'),");  //铺货状态
                sb.Append("issue_result NVARCHAR(500) default('0'),");  //铺货结果
                sb.Append("goods_titile NVARCHAR(200),");   //商品名称
                sb.Append("goods_tellof TEXT,");    //商品卖点  新
                sb.Append("goods_h_no NVARCHAR(500),");     //货号
                sb.Append("goods_price NVARCHAR(500),");    //价格
                sb.Append("goods_old_price NVARCHAR(500),");   //原价
                sb.Append("goods_colour TEXT,");    //颜色
                sb.Append("goods_size TEXT,");  //尺码
                sb.Append("goods_sku TEXT,");   //规格
                sb.Append("goods_property NVARCHAR(500),");   //属性
                sb.Append("goods_master_map TEXT,");   //主图
                sb.Append("goods_sku_map TEXT,");   //规格图
                // The column comment lists 1 for local product images and 2 for 1688 links. The
                // column stores these as text, not as numbers.
                sb.Append("goods_Mmaptype NVARCHAR(500),");   //商品主图类型 1、本地商品图片  2、1688链接
                sb.Append("goods_detailed_map TEXT,");  //详情图
                sb.Append("goods_recommended_map TEXT,");   //推荐图
                sb.Append("goods_dress_map TEXT,");   //穿搭图
                sb.Append("goods_total_map TEXT,");   //类目图
                sb.Append("goods_xijie_map TEXT,");   //细节图
                sb.Append("goods_chima_map TEXT,");   //尺码表
                sb.Append("goods_chima_shuoming NVARCHAR(300),");   //尺码表说明
                sb.Append("goods_chima_biao TEXT,");   //尺码说明表
                sb.Append("goods_shichang_price NVARCHAR(500),");   //市场价
                sb.Append("goods_fenlei_id NVARCHAR(200),");   //商品分类ID
                sb.Append("goods_fenlei_name NVARCHAR(200),");   //商品分类名称
                sb.Append("dianpu_fenlei_id TEXT,"); //店铺商品分类ID
                sb.Append("old_goods_url TEXT,");     //对应商品链接
                sb.Append("yunfei_moban_id NVARCHAR(500),");  //运费模版ID
                sb.Append("yunfei_moban_name NVARCHAR(200),");  //运费模版名称
                sb.Append("zhekou_type NVARCHAR(500),");  //规格图是否共用主图
                sb.Append("zhekou_xinxi NVARCHAR(200),");  //规格主图高清主图配置
                sb.Append("guige_number NVARCHAR(500),");  //商品规格数量
                sb.Append("guige1_id NVARCHAR(500),");  //规格1id
                sb.Append("guige2_id NVARCHAR(500),");  //规格2id
                sb.Append("guige3_id NVARCHAR(500),");  //规格3id
                sb.Append("guige1 NVARCHAR(500),");  //规格1
                sb.Append("guige2 NVARCHAR(500),");  //规格2
                sb.Append("guige3 NVARCHAR(500),");  //规格3
                sb.Append("tuangou_renShu NVARCHAR(500),");   //成团人数
                sb.Append("goods_type NVARCHAR(500),");   //商品类型
                sb.Append("chushou_type NVARCHAR(500),");   //出售方式
                sb.Append("dingshi_xiaoshou_time NVARCHAR(500),");   //定时销售时间
                sb.Append("fahuo_time NVARCHAR(500),");   //预计发货时间
                sb.Append("qitian_tuihuo NVARCHAR(500),");   //7天退换
                sb.Append("jiayi_peishi NVARCHAR(500),");   //假一赔十
                sb.Append("pinpai_id NVARCHAR(500),");   //品牌ID
                sb.Append("yanchi_fahuo NVARCHAR(500),");   //延迟发货
                sb.Append("yanchi_fahuo_time NVARCHAR(500),");   //延迟发货时间
                // Both this flag and qujianjia_type use text '0' or '1', as listed in their
                // comments.
                sb.Append("jiankucun_type NVARCHAR(500),");   //减库存0拍下减库存 1支付减库存
                sb.Append("qujianjia_type NVARCHAR(500),");   //取尖价0否 1取尖价
                sb.Append("data_type NVARCHAR(500),");  //商品来源
                sb.Append("total_kucun NVARCHAR(500),");  //总库存
                sb.Append("save_time NVARCHAR(500),");  //保存时间
                sb.Append("fu_title NVARCHAR(500),");  //副标题
                sb.Append("is_erShou NVARCHAR(100),");  //是否二手商品
                sb.Append("zhuaQu_state NVARCHAR(100)");  //抓取状态
                sb.Append(")");
                SQLiteCommand command = new SQLiteCommand(sb.ToString(), m_dbConn);//创建命令
                command.ExecuteNonQuery();// 返回受影响的行数
                m_dbConn.Close();//关闭数据库
                command.Dispose();
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// 创建现有商品表
        /// </summary>
        public static void CreateTable(string db_name)
        {
            // Same goods schema as the parameterless overload, but the target file comes from
            // db_name. Any column added or changed must be changed in both overloads, or the two
            // will create different tables.
            SQLiteConnection m_dbConn = new SQLiteConnection("data source=" + db_name);
            try
            {
                m_dbConn.Open();//开启数据库

                StringBuilder sb = new StringBuilder();
                sb.Append("CREATE TABLE goods");//货源表
                sb.Append("(id INTEGER PRIMARY KEY AUTOINCREMENT,");
                sb.Append("goods_id NVARCHAR(500),");   //商品ID
                sb.Append("goods_no NVARCHAR(500),");   //商品编码
                sb.Append("issue_state NVARCHAR(10) default('0'),");  //铺货状态
                sb.Append("issue_result NVARCHAR(500) default('0'),");  //铺货结果
                sb.Append("goods_titile NVARCHAR(200),");   //商品名称
                sb.Append("goods_tellof TEXT,");    //商品卖点  新
                sb.Append("goods_h_no NVARCHAR(500),");     //货号
                sb.Append("goods_price NVARCHAR(500),");    //价格
                sb.Append("goods_old_price NVARCHAR(500),");   //原价
                sb.Append("goods_colour TEXT,");    //颜色
                sb.Append("goods_size TEXT,");  //尺码
                sb.Append("goods_sku TEXT,");   //规格
                sb.Append("goods_property NVARCHAR(500),");   //属性
                sb.Append("goods_master_map TEXT,");   //主图
                sb.Append("goods_sku_map TEXT,");   //规格图
                sb.Append("goods_Mmaptype NVARCHAR(500),");   //商品主图类型 1、本地商品图片  2、1688链接
                sb.Append("goods_detailed_map TEXT,");  //详情图
                sb.Append("goods_recommended_map TEXT,");   //推荐图
                sb.Append("goods_dress_map TEXT,");   //穿搭图
                sb.Append("goods_total_map TEXT,");   //类目图
                sb.Append("goods_xijie_map TEXT,");   //细节图
                sb.Append("goods_chima_map TEXT,");   //尺码表
                sb.Append("goods_chima_shuoming NVARCHAR(300),");   //尺码表说明
                sb.Append("goods_chima_biao TEXT,");   //尺码说明表
                sb.Append("goods_shichang_price NVARCHAR(500),");   //市场价
                sb.Append("goods_fenlei_id NVARCHAR(200),");   //商品分类ID
                sb.Append("goods_fenlei_name NVARCHAR(200),");   //商品分类名称
                sb.Append("dianpu_fenlei_id TEXT,"); //店铺商品分类ID
                sb.Append("old_goods_url TEXT,");     //对应商品链接
                sb.Append("yunfei_moban_id NVARCHAR(500),");  //运费模版ID
                sb.Append("yunfei_moban_name NVARCHAR(200),");  //运费模版名称
                sb.Append("zhekou_type NVARCHAR(500),");  //规格图是否共用主图
                sb.Append("zhekou_xinxi NVARCHAR(200),");  //规格主图高清主图配置
                sb.Append("guige_number NVARCHAR(500),");  //商品规格数量
                sb.Append("guige1_id NVARCHAR(500),");  //规格1id
                sb.Append("guige2_id NVARCHAR(500),");  //规格2id
                sb.Append("guige3_id NVARCHAR(500),");  //规格3id
                sb.Append("guige1 NVARCHAR(500),");  //规格1
                sb.Append("guige2 NVARCHAR(500),");  //规格2
                sb.Append("guige3 NVARCHAR(500),");  //规格3
                sb.Append("tuangou_renShu NVARCHAR(500),");   //成团人数
                sb.Append("goods_type NVARCHAR(500),");   //商品类型
                sb.Append("chushou_type NVARCHAR(500),");   //出售方式
                sb.Append("dingshi_xiaoshou_time NVARCHAR(500),");   //定时销售时间
                sb.Append("fahuo_time NVARCHAR(500),");   //预计发货时间
                sb.Append("qitian_tuihuo NVARCHAR(500),");   //7天退换
                sb.Append("jiayi_peishi NVARCHAR(500),");   //假一赔十
                sb.Append("pinpai_id NVARCHAR(500),");   //品牌ID
                sb.Append("yanchi_fahuo NVARCHAR(500),");   //延迟发货
                sb.Append("yanchi_fahuo_time NVARCHAR(500),");   //延迟发货时间
                sb.Append("jiankucun_type NVARCHAR(500),");   //减库存0拍下减库存 1支付减库存
                sb.Append("qujianjia_type NVARCHAR(500),");   //取尖价0否 1取尖价
                sb.Append("data_type NVARCHAR(500),");  //商品来源
                sb.Append("total_kucun NVARCHAR(500),");  //总库存
                sb.Append("save_time NVARCHAR(500),");  //保存时间
                sb.Append("fu_title NVARCHAR(500),");  //副标题
                sb.Append("is_erShou NVARCHAR(100),");  //是否二手商品
                sb.Append("zhuaQu_state NVARCHAR(100)");  //抓取状态
                sb.Append(")");
                SQLiteCommand command = new SQLiteCommand(sb.ToString(), m_dbConn);//创建命令
                command.ExecuteNonQuery();// 返回受影响的行数
                m_dbConn.Close();//关闭数据库
                command.Dispose();
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        //创建邮件设置信息表
        public static void CreateMail_Table(string Db_Name)
        {
            // Builds a small Mail_Info table with an autoincrement id and four text columns. It
            // throws if the table already exists.
            SQLiteConnection m_dbConn = new SQLiteConnection("data source=" + Db_Name);
            try
            {
                m_dbConn.Open(); //开启数据库
                StringBuilder sb = new StringBuilder();
                sb.Append("CREATE TABLE Mail_Info");//邮件设置表
                sb.Append("(id INTEGER PRIMARY KEY AUTOINCREMENT,");
                sb.Append("title NVARCHAR(500),");
                sb.Append("xuhao NVARCHAR(500),");
                sb.Append("save_time NVARCHAR(500),");
                sb.Append("state NVARCHAR(500)");
                sb.Append(")");
                SQLiteCommand command = new SQLiteCommand(sb.ToString(), m_dbConn);//创建命令
                command.ExecuteNonQuery();// 返回受影响的行数
                m_dbConn.Close();//关闭数据库
                command.Dispose();
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// 数据库增删改
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="database_Name"></param>
        /// <returns></returns>
        public static bool CUDData(string sql, string database_Name)
        {
            // Returns true only when the statement changed at least one row. For example, an
            // UPDATE whose WHERE matches nothing returns false rather than throwing.
            bool result = false;
            // Errors from Open or ExecuteNonQuery are not caught here and go straight to the
            // caller.
            SQLiteConnection m_dbConnection = new SQLiteConnection("Data Source=" + database_Name);//创建连接库句柄
            m_dbConnection.Open();//开启事务
            SQLiteCommand cmd = new SQLiteCommand(sql, m_dbConnection);//创建命令
            int fh = cmd.ExecuteNonQuery();//操作受影响的行数
            // Only a positive count turns the result true; zero and the -1 some statements report
            // both give false.
            if (fh > 0)
            {
                result = true;
            }
            m_dbConnection.Close();
            m_dbConnection.Dispose();
            cmd.Dispose();
            return result;
        }

        /// <summary>
        /// 数据库批量操作
        /// </summary>
        /// <param name="queryList"></param>
        /// <param name="database_Name"></param>
        public static bool QueryTran(List<string> queryList, string database_Name)
        {
            // Runs every statement in queryList on one connection and one command object, one
            // after another in list order.
            SQLiteConnection connection = new SQLiteConnection("Data Source=" + database_Name);
            SQLiteCommand command = connection.CreateCommand();
            connection.Open();
            // SQLite allows one transaction per connection, so every statement run on this
            // connection below belongs to it and is covered by the Commit or Rollback.
            SQLiteTransaction transaction = connection.BeginTransaction();
            bool result = false;
            try
            {
                // An empty list runs nothing, commits an empty transaction and returns true.
                foreach (string sql in queryList)
                {
                    command.CommandText = sql;
                    command.ExecuteNonQuery();//无返回影响行数
                }
                // Commit happens only after every statement has succeeded. A failure on, say, the
                // third of five statements also undoes the first two.
                transaction.Commit();
                result = true;
            }
            catch (Exception ex)
            {
                // After the rollback the exception is thrown again, so this method either returns
                // true or throws. The false set beside it never reaches the caller.
                transaction.Rollback();
                result = false;
                throw ex;
            }
            finally
            {
                command.Dispose();
                connection.Close();
            }
            // Reached only on the success path, so the value here is always true.
            return result;
        }

        /// <summary> 
        /// 执行SQL语句，返回受影响的行数 
        /// </summary> 
        /// <param name="SQLString">SQL语句</param> 
        /// <returns>影响的记录数</returns> 
        public static int ExecuteSql(string SQLString, List<SQLiteParameter> para, string database_name)
        {
            // Executes one statement with the given parameters. para must not be null, since it is
            // enumerated; an empty list is fine.
            string connectionString = "Data Source=" + database_name;
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                using (SQLiteCommand cmd = new SQLiteCommand(SQLString, connection))
                {
                    try
                    {
                        connection.Open();
                        // Each SQLiteParameter is attached to this command, matching the named or
                        // positional placeholders in SQLString.
                        foreach (SQLiteParameter m in para)
                        {
                            cmd.Parameters.Add(m);
                        }
                        int rows = 0;
                        // The check is case-sensitive and matches the substring anywhere in the
                        // text. "INSERT" in upper case takes the ExecuteNonQuery branch. Any
                        // statement containing "insert", even inside a value, takes the scalar
                        // branch.
                        if (SQLString.IndexOf("insert") != -1)
                        {
                            // Returns the first column of the first row converted to int, which
                            // makes sense when the text ends with a SELECT such as
                            // last_insert_rowid(). If the statement yields no row, ExecuteScalar
                            // gives null and Convert.ToInt32 turns that into 0.
                            rows = Convert.ToInt32(cmd.ExecuteScalar());
                        }
                        else
                        {
                            // For other statements the return value is the number of rows changed.
                            rows = cmd.ExecuteNonQuery();
                        }
                        connection.Close();
                        connection.Dispose();
                        return rows;
                    }
                    catch (System.Data.SQLite.SQLiteException E)
                    {
                        connection.Close();
                        throw E;
                    }
                }
            }
        }


        /// <summary>
        /// 数据库查询
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="database_Name"></param>
        /// <returns></returns>
        public static DataTable QueryData(string sql, string database_Name)
        {

            // Runs a query and loads its full result into memory. The DataTable's columns take
            // their names and order from the SELECT.
            SQLiteConnection m_dbConnection = new SQLiteConnection("Data Source=" + database_Name);//创建连接库句柄
            m_dbConnection.Open();//开启事务

            SQLiteCommand cmd = new SQLiteCommand(sql, m_dbConnection);//创建命令
            SQLiteDataAdapter da = new SQLiteDataAdapter(cmd);
            DataTable dt = new DataTable();
            // Fill reads every row before returning. A query with no matches gives a table with
            // columns but no rows.
            da.Fill(dt);
            m_dbConnection.Close();//关闭事务
            m_dbConnection.Dispose();
            cmd.Dispose();
            return dt;
        }

        /// <summary>
        /// 新增表字段
        /// </summary>
        /// <param name="table_name"></param>
        /// <param name="add_name"></param>
        /// <param name="db_name"></param>
        public static void Add_ziduan(string table_name, string add_name, string db_name)
        {
            // Builds text such as "ALTER TABLE goods  ADD  x  NVARCHAR(500)" from the arguments as
            // given. Adding a column that already exists makes SQLite raise a duplicate column
            // error, which reaches the caller through CUDData.
            string sql = "ALTER TABLE " + table_name + "  ADD  " + add_name + "  NVARCHAR(500)";
            // CUDData's boolean result is discarded. Only an exception signals that the column
            // could not be added.
            CUDData(sql, db_name);
        }

         /// <summary>
        /// 数据库批量操作返回ID
        /// </summary>
        /// <param name="queryList"></param>
        /// <param name="database_Name"></param>
        public static bool QueryTran_new(List<string> queryList, string database_Name,ref List<int> listid)
        {
            // Works like QueryTran, but also collects the value that each insert statement returns
            // into the caller's listid, which must already exist.
            SQLiteConnection connection = new SQLiteConnection("Data Source=" + database_Name);
            SQLiteCommand command = connection.CreateCommand();
            connection.Open();
            SQLiteTransaction transaction = connection.BeginTransaction();
            bool result = false;
            try
            {
                foreach (string sql in queryList)
                {
                    command.CommandText = sql;
                    // Same case-sensitive substring test as in ExecuteSql. Statements without
                    // lowercase "insert" run as plain non-queries and add nothing to listid.
                    if (sql.IndexOf("insert") != -1)
                    {
                        // Values are appended in the order the matching statements run. For
                        // example, a list of update, insert, insert adds two entries. An insert
                        // whose text returns no row adds 0.
                        listid.Add(Convert.ToInt32(command.ExecuteScalar()));
                    }
                    else
                    {
                        command.ExecuteNonQuery();//无返回影响行数
                    }
                }
                // If any statement throws, earlier appends stay in listid even though the rollback
                // below removes their rows. Callers should only trust listid after this method
                // returns true.
                transaction.Commit();
                result = true;
            }
            catch (Exception ex)
            {
                // The exception goes back to the caller after the rollback, so a false result is
                // never returned.
                transaction.Rollback();
                result = false;
                throw ex;
            }
            finally
            {
                command.Dispose();
                connection.Close();
            }
            return result;
        }
 
        

    }
}
