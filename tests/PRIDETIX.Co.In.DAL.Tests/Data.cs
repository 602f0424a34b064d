namespace PRIDETIX.Co.In.DAL.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using MySqlConnector;

    /// <summary>
    /// The values that the tests send and read back
    /// </summary>
    public static class Data
    {
        /// <summary>
        /// Format "N" gives 32 hex digits with no hyphens, so each call yields a fresh name and
        /// tests on the shared database do not collide.
        /// </summary>
        public static string NewName() => Guid.NewGuid().ToString("N");

        public static string NewEmail() => NewName() + "@example.com";

        /// <summary>
        /// A table of the given columns, typed after the first row.
        /// </summary>
        public static DataTable Table(string[] columns, params object[][] rows)
        {
            DataTable table = new DataTable();
            for (int i = 0; i < columns.Length; i++)
            {
                // The first row sets each column's type, so rows must not be empty and the first
                // row must hold no null. Later rows must fit those types.
                table.Columns.Add(columns[i], rows[0][i].GetType());
            }
            foreach (object[] row in rows)
            {
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>
        /// The Id column of the first table.
        /// </summary>
        public static List<int> Ids(DataSet ds) => ds.Tables[0].Rows.Cast<DataRow>().Select(row => Convert.ToInt32(row["Id"])).ToList();

        /// <summary>
        /// The first column that a query of MariaDB gives for @email, where no DAL call reads a value back.
        /// </summary>
        public static List<string> Read(string sql, string email)
        {
            using (MySqlConnection connection = new MySqlConnection("Server=localhost;User ID=vendor;Password=vendor;Database=Vendor"))
            using (MySqlCommand command = new MySqlCommand(sql, connection))
            {
                connection.Open();
                // The email is sent as a parameter, never joined into the SQL text.
                command.Parameters.AddWithValue("@email", email);
                List<string> values = new List<string>();
                using (MySqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // The reader takes only the first column, as a string. A NULL there
                        // throws.
                        values.Add(reader.GetString(0));
                    }
                }
                return values;
            }
        }
    }
}
