/*
 * Logging helpers: TrackUserAct sends a user action to the CLI_USP_TRACK_USERLOG procedure through
 * clsCommonFunction, while sbErrorLog and sbActionLog append timestamped blocks to text files in
 * the application base directory. Each helper swallows every exception, so logging failures never
 * reach the caller.
 */
using System;
using System.Data;
using System.IO;
using System.Web;

namespace B2CPortal.App_Code
{
    public class common
    {
        public static void TrackUserAct(string ModuleName, string ModuleId, string LogDetails, string ActiveBy = "")
        {
            try
            {
                // A new instance brings a new connection, opened and closed within callProcedure.
                clsCommonFunction clsCommn = new clsCommonFunction();
                DataTable dt = new DataTable();
                DataSet dsLogData = new DataSet();

                dt.Columns.Add("data");
                dt.Columns.Add("value");
                // Four name/value rows in the procedure's parameter order; callProcedure requires
                // the procedure to declare exactly four parameters, and its result is discarded.
                dt.Rows.Add(new Object[] { "@ModuleName", ModuleName });
                dt.Rows.Add(new Object[] { "@ModuleId", ModuleId });
                dt.Rows.Add(new Object[] { "@ActivityDetails", LogDetails });
                dt.Rows.Add(new Object[] { "@ActiveBy", ActiveBy });

                dsLogData = clsCommn.callProcedure("CLI_USP_TRACK_USERLOG", dt, 1);
            }
            catch (Exception ex) { }
        }

        public void sbErrorLog(string ErrMsg = "", string Errlocation = "")
        {
            try
            {
                string message = Environment.NewLine + "-------------------------------------------------" + Environment.NewLine;
                // DateTime.Now is formatted with the server's current culture.
                message += "DateTime: " + DateTime.Now.ToString() + Environment.NewLine;
                message += "Error Location: " + Errlocation + Environment.NewLine;
                message += "Error Msg: " + ErrMsg + Environment.NewLine;
                message += "-------------------------------------------------" + Environment.NewLine;
                // Each call appends one block, creating the file on first use.
                File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "\\Error_Log.txt", message);
            }
            catch
            { }
        }

        public void sbActionLog(string Msg1 = "")
        {
            try
            {
                string message = Environment.NewLine + "-------------------------------------------------" + Environment.NewLine;
                message += DateTime.Now.ToString() + " >> " + Msg1 + Environment.NewLine;
                message += "-------------------------------------------------" + Environment.NewLine;
                File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "\\Action_Log.txt", message);
            }
            catch
            { }
        }
    }
}
