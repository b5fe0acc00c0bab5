/*
 * Runs a SQL Server stored procedure, or bulk-copies a DataTable, and hands back the outcome as a
 * DataSet. For procedures, dt supplies one row per declared parameter, name in column 0 and value
 * in column 1, in declaration order. executiontype picks the call: 0 returns the affected row
 * count, 1 every result set, 2 the first value, and 3 bulk-copies dt into the table named by
 * procedure_name. callProcedure opens and closes its own connection, while
 * callProcedureWithTransaction runs on the caller's connection and transaction and leaves both to
 * the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace B2CPortal.App_Code
{
    public class clsCommonFunction
    {
        /// <summary>
        /// Command and adapter fields are replaced on each call, so one instance must not run two
        /// calls at once.
        /// </summary>
        private SqlCommand cmd1;
        private SqlCommand cmd2;
        private SqlDataAdapter da;
        /// <summary>
        /// Replaced in the constructor by a new connection from clsConnection, which every
        /// callProcedure call on this instance reuses.
        /// </summary>
        SqlConnection con = new SqlConnection();

        public clsCommonFunction()
        {
            con = clsConnection.getcon();
         }

        public DataSet callProcedure(string procedure_name, DataTable dt, int executiontype)
        {
            DataSet result = new DataSet();
            string errormessage = "";
            int k = 0;

            try
            {
                // Opens the connection; the finally block closes it again, so the next call finds
                // it closed.
                clsConnection.handleConnection(con, 0);
                // cmd1 is only used to read the procedure's parameter list; cmd2 gets the bound
                // values and is executed.
                cmd1 = new SqlCommand(procedure_name, con);
                cmd2 = new SqlCommand(procedure_name, con);
                cmd1.CommandType = CommandType.StoredProcedure;
                cmd2.CommandType = CommandType.StoredProcedure;
                cmd2.CommandTimeout = 5000;
                
                if (executiontype != 3)
                {
                    SqlCommandBuilder.DeriveParameters(cmd1); // this needs a connection to the database
                    // DeriveParameters also returns the procedure's return-value parameter, hence
                    // the +1: a procedure declaring four parameters derives five, so dt must hold
                    // four rows, otherwise ArgumentException is thrown.
                    if ((cmd1.Parameters.Count > 0) && (cmd1.Parameters.Count == (dt.Rows.Count + 1)))
                    {
                        foreach (SqlParameter par in cmd1.Parameters)
                        {
                            if (k < (cmd1.Parameters.Count - 1))
                            {
                                string val = dt.Rows[k][1].ToString();
                                if (par.Direction != ParameterDirection.Output)
                                {
                                    // Values are bound as trimmed strings under the name from
                                    // column 0, leaving AddWithValue to send them as text.
                                    cmd2.Parameters.AddWithValue(dt.Rows[k][0].ToString(), val.Trim());
                                }
                                else
                                {
                                    // For an output parameter the value in dt is ignored; name and
                                    // type come from the derived parameter.
                                    cmd2.Parameters.Add(par.ParameterName, par.DbType).Direction = ParameterDirection.Output;
                                }
                                Console.WriteLine(par.ParameterName + "  " + par.DbType.ToString());
                                k++;
                            }
                        }

                    }
                    else
                    {
                        errormessage = "no matching paramaters found";
                        throw new ArgumentException(errormessage);
                    }
                }
                if (executiontype == 0)
                {
                    // The result is table "newdata" with one column "data" holding the affected
                    // row count as text, such as "3", or "-1" when the procedure sets NOCOUNT on.
                    result.Tables.Add("newdata");
                    (result.Tables["newdata"]).Columns.Add("data");
                    (result.Tables["newdata"]).Rows.Add(cmd2.ExecuteNonQuery().ToString());

                }
                else if (executiontype == 1)
                {
                    // One table per result set, named Table, Table1 and so on by the adapter.
                    da = new SqlDataAdapter(cmd2);
                    da.Fill(result);
                }
                else if (executiontype == 2)
                {
                    // First column of the first row as text; no row or a database null gives an
                    // empty string.
                    result.Tables.Add("newdata");
                    (result.Tables["newdata"]).Columns.Add("data");
                    (result.Tables["newdata"]).Rows.Add(Convert.ToString(cmd2.ExecuteScalar()));
                }
                else if (executiontype == 3)
                { //using bulk copy
                    // Bulk copy skips parameter binding: procedure_name is the destination table,
                    // every row of dt is inserted, and each column maps to the destination column
                    // of the same trimmed name. Any executiontype other than 0 to 3 returns an
                    // empty DataSet without running the procedure.
                    using (SqlBulkCopy bulkCopy = new SqlBulkCopy(con))
                    {
                        bulkCopy.DestinationTableName = procedure_name;

                        for (int i = 0; i < dt.Columns.Count; i++)
                        {
                            bulkCopy.ColumnMappings.Add(dt.Columns[i].ColumnName.Trim(), dt.Columns[i].ColumnName.Trim());
                        }

                        bulkCopy.WriteToServer(dt);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("error");
                throw;
            }
            finally
            {
                // Closes the connection whether the call succeeded or threw.
                clsConnection.handleConnection(con, 1);
            }
            return result;
        }



        /// <summary>
        /// Same binding and result rules as callProcedure, but on newcon inside tran; newcon is
        /// opened only if Closed and never closed here, so commit, rollback and closing stay with
        /// the caller.
        /// </summary>
        public DataSet callProcedureWithTransaction(string procedure_name, DataTable dt, int executiontype, SqlConnection newcon, SqlTransaction tran)
        {
            DataSet result = new DataSet();
            string errormessage = "";
            int k = 0;


            try
            {
                if (newcon.State==ConnectionState.Closed)
                {
                    newcon.Open();
                }
                // Both commands carry tran, since SQL Server commands on a connection with an open
                // local transaction must be enlisted in it.
                cmd1 = new SqlCommand(procedure_name, newcon,tran);
                cmd2 = new SqlCommand(procedure_name, newcon, tran);
                cmd1.CommandType = CommandType.StoredProcedure;
                cmd2.CommandType = CommandType.StoredProcedure;
                cmd2.CommandTimeout = 5000;

                if (executiontype != 3)
                {
                    SqlCommandBuilder.DeriveParameters(cmd1); // this needs a connection to the database
                    if ((cmd1.Parameters.Count > 0) && (cmd1.Parameters.Count == (dt.Rows.Count + 1)))
                    {
                        foreach (SqlParameter par in cmd1.Parameters)
                        {
                            if (k < (cmd1.Parameters.Count - 1))
                            {
                                string val = dt.Rows[k][1].ToString();
                                if (par.Direction != ParameterDirection.Output)
                                {
                                    cmd2.Parameters.AddWithValue(dt.Rows[k][0].ToString(), val.Trim());
                                }
                                else
                                {
                                    cmd2.Parameters.Add(par.ParameterName, par.DbType).Direction = ParameterDirection.Output;
                                }
                                Console.WriteLine(par.ParameterName + "  " + par.DbType.ToString());
                                k++;
                            }


                                                   
                        }

                    }
                    else
                    {
                        errormessage = "no matching paramaters found";
                        throw new ArgumentException(errormessage);
                    }
                }
                if (executiontype == 0)
                {
                    result.Tables.Add("newdata");
                    (result.Tables["newdata"]).Columns.Add("data");
                    (result.Tables["newdata"]).Rows.Add(cmd2.ExecuteNonQuery().ToString());

                }
                else if (executiontype == 1)
                {
                    da = new SqlDataAdapter(cmd2);
                    da.Fill(result);
                }
                else if (executiontype == 2)
                {
                    result.Tables.Add("newdata");
                    (result.Tables["newdata"]).Columns.Add("data");
                    (result.Tables["newdata"]).Rows.Add(Convert.ToString(cmd2.ExecuteScalar()));
                }
                else if (executiontype == 3)
                { //using bulk copy
                    // Passing tran makes the copied rows part of the caller's transaction, so a
                    // rollback removes them.
                    using (SqlBulkCopy bulkCopy = new SqlBulkCopy(newcon, SqlBulkCopyOptions.Default, tran))
                    {
                        bulkCopy.DestinationTableName = procedure_name;

                        for (int i = 0; i < dt.Columns.Count; i++)
                        {
                            bulkCopy.ColumnMappings.Add(dt.Columns[i].ColumnName.Trim(), dt.Columns[i].ColumnName.Trim());
                        }

                        bulkCopy.WriteToServer(dt);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
                
            }
            finally
            {
            }
            return result;
        }


    }
}
