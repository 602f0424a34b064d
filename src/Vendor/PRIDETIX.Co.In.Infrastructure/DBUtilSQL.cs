namespace PRIDETIX.Co.In.Infrastructure
{
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;

    /// <summary>
    /// This Class runs SQL Server stored procedures
    /// with the parameters added to it
    /// </summary>
    public class DBUtilSQL
    {
        /// <summary>
        /// The parameters added for the call
        /// </summary>
        private List<SqlParameter> mParameters = new List<SqlParameter>();

        /// <summary>
        /// The values of the Output parameters after the call, in the order they were added
        /// </summary>
        public List<object> mOutputParams = new List<object>();

        /// <summary>
        /// Adds a parameter for the stored procedure.
        /// </summary>
        /// <param name="name">the parameter's name with its '@'.</param>
        /// <param name="type">the parameter's SQL Server type.</param>
        /// <param name="direction">Input or Output.</param>
        /// <param name="value">the value sent.</param>
        public void AddParameter(string name, SqlDbType type, ParameterDirection direction, object value)
        {
            mParameters.Add(new SqlParameter(name, type) { Direction = direction, Value = value });
        }

        /// <summary>
        /// Runs the stored procedure and fills mOutputParams.
        /// </summary>
        /// <param name="procedureName">the stored procedure's name.</param>
        /// <param name="connectionString">the database's connection string.</param>
        /// <returns>the rows affected as Int.</returns>
        public int ExecuteProcedure(string procedureName, string connectionString)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            using (SqlCommand command = CreateCommand(procedureName, connection))
            {
                connection.Open();
                int rows = command.ExecuteNonQuery();
                mOutputParams.Clear();
                foreach (SqlParameter parameter in mParameters)
                {
                    if (parameter.Direction != ParameterDirection.Input)
                    {
                        mOutputParams.Add(parameter.Value);
                    }
                }
                return rows;
            }
        }

        /// <summary>
        /// Runs the stored procedure and reads the result sets it selects.
        /// </summary>
        /// <param name="procedureName">the stored procedure's name.</param>
        /// <param name="connectionString">the database's connection string.</param>
        /// <returns>a table for each result set, as DataSet.</returns>
        public DataSet GetDataSet(string procedureName, string connectionString)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            using (SqlCommand command = CreateCommand(procedureName, connection))
            {
                DataSet ds = new DataSet();
                new SqlDataAdapter(command).Fill(ds);
                return ds;
            }
        }

        /// <summary>
        /// Makes the stored procedure command with the parameters added.
        /// </summary>
        private SqlCommand CreateCommand(string procedureName, SqlConnection connection)
        {
            SqlCommand command = new SqlCommand(procedureName, connection) { CommandType = CommandType.StoredProcedure };
            foreach (SqlParameter parameter in mParameters)
            {
                command.Parameters.Add(parameter);
            }
            return command;
        }
    }
}
