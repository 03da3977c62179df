using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using QLLinhKien;
namespace QLLinhKien.DAL
{
    class GetData
    {
        public static string connString = ConfigurationManager.ConnectionStrings["QLCUAHANGLINHKIEN"].ConnectionString;
        public static SqlConnection conn = new SqlConnection(connString);
        
        
        //thực thi một câu truy vấn và trả về DataSet
        public DataSet GetDataSet(string sql)
        {
             //Khởi tạo đối tượng da
            SqlDataAdapter da = new SqlDataAdapter(sql, conn);
            //Khởi tạo đối tượng ds
            DataSet ds = new DataSet();
            //Thực thi truy vấn
            da.Fill(ds);
            return ds;

        }
        //thực thi một procedure có chứa tham số(SqlParameter)
        public void MyExecuteNonQuery(string sql, SqlParameter[] sp)
        {
           
            SqlCommand cmd = new SqlCommand(sql, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            foreach (SqlParameter p in sp)
            {
                cmd.Parameters.Add(p);
            }
            try
            {
                conn.Open();
                cmd.ExecuteNonQuery();
            }
            finally
            {
                conn.Close();
            }
        }
        public void RunSql(string sql)
        {
            SqlCommand cmd = new SqlCommand(sql, conn);
            cmd.CommandType = CommandType.Text;
            cmd.CommandTimeout = 5;
            try
            {
                conn.Open();
                cmd.ExecuteNonQuery();
            }
            finally
            {
                conn.Close();
            }
        }
    }
}
