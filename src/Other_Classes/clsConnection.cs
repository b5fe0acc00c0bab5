/*
 * Static helpers that create a SqlConnection from the "prmcon" connection string and open or close
 * a connection by a numeric flag.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;

namespace B2CPortal.App_Code
{
    public class clsConnection
    {
        public clsConnection()
        {
        }

        public static void handleConnection(SqlConnection con, Int32 state)
        {
            // 1 closes; any other value, such as the 0 callers pass, opens.
            if (state == 1)
            {
                con.Close();
            }
            else
            {
                con.Open();
            }
        }

        public static SqlConnection getcon()
        {
            SqlConnection constr = new SqlConnection(ConfigurationManager.ConnectionStrings["prmcon"].ConnectionString);
            return constr;
        }
        
    }
}
