using System;
using System.Collections.Generic;
using System.IO;
using SqlServerStub;
using Xunit;

namespace QLLinhKien.Tests
{
    // Khởi động máy chủ thay thế SQL Server (stubs/SqlServer) một lần cho các test dùng CSDL
    public class StandIn
    {
        public StandIn()
        {
            Server.Start(Path.Combine(AppContext.BaseDirectory, "QLCUAHANGLINHKIEN.sql"));
        }

        // Ghi dữ liệu mẫu với tham số @p0, @p1, ...
        public static void Exec(string sql, params object[] values)
        {
            var args = new Dictionary<string, object>();
            for (int i = 0; i < values.Length; i++)
                args["@p" + i] = values[i];
            Server.Run(sql, args, out _);
        }
    }

    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<StandIn> { }
}
