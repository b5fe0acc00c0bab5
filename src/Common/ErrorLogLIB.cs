/*
 * Records an exception in two places: a JSON summary posted to the ErrorLogInfo/SaveErrorLogInfo
 * endpoint of the configured API, and a text block appended to the file at Errorlogpath. Each
 * write has its own try with an empty catch, so one failing does not stop the other, and the
 * method returns true whether or not either succeeds.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using Newtonsoft.Json;
using System.Configuration;

namespace B2CPortal.Common
{
    public class ErrorLog
    {
        public bool SaveErrorinfo(Exception ex, string Errorlogpath)
        {
            string API_KEY = ConfigurationManager.AppSettings["API_KEY"].ToString();
            string API_USER = ConfigurationManager.AppSettings["API_USER"].ToString();
            string API_URL = ConfigurationManager.AppSettings["API_URL"].ToString();
            StackTrace trace = new StackTrace(ex, true);
            string fileName = "";
            string location = "";
            string Msg = "";
            int line = 0;
            ErrorLogInfo errorLogInfo = new ErrorLogInfo();
            string message = "";
            // Each pass overwrites the fields and rebuilds message, so only the last frame
            // survives, which is the outermost method in the exception's trace; file name and line
            // number are null and 0 when no debug symbols are loaded.
            foreach (StackFrame frame in trace.GetFrames())
            {
                fileName = frame.GetFileName();
                location = frame.GetMethod().Name;
                line = frame.GetFileLineNumber();
                // Msg holds the full stack trace text followed by the message, so the single frame
                // kept still reports the whole path.
                Msg = ex.StackTrace + ex.Message;
                errorLogInfo.ErrorPage = fileName;
                errorLogInfo.ErrorMethod = location;
                errorLogInfo.ErrorLine = line;
                errorLogInfo.ErrorType = ex.GetType().Name.Replace("'", "");
                errorLogInfo.ErrorMessage = Msg;
                // No user is identified here; the logged user is always sent as 0.
                errorLogInfo.LoggedInUser = 0;
                message = Environment.NewLine + "-------------------------------------------------" + Environment.NewLine;
                message += "DateTime: " + DateTime.Now.ToString() + Environment.NewLine;
                message += "Error Page: " + fileName + Environment.NewLine;
                message += "Error Location: " + location + Environment.NewLine;
                message += "Error Line: " + line + Environment.NewLine;
                message += "Error Msg: " + Msg + Environment.NewLine;
                message += "-------------------------------------------------" + Environment.NewLine;
            }
            //To serialize Data and Passing to WEBAPI PARA 
            string data = JsonConvert.SerializeObject(errorLogInfo);
            var content = new StringContent(data, System.Text.Encoding.UTF8, "application/json");
            //An unreachable service must not keep the error from the file below
            try
            {
                // The post is waited on through .Result, blocking the request; its reply is not
                // read.
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("API_KEY", API_KEY);
                    client.DefaultRequestHeaders.Add("API_USER", API_USER);
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("text/plain"));
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("text/plain"));
                    HttpResponseMessage responseLogInfo = client.PostAsync(API_URL + "ErrorLogInfo/SaveErrorLogInfo",content).Result;
                }
            }
            catch (Exception)
            {
            }
            //To Save Erro to Directory //
            try
            {
                // AppendAllText creates the file when missing, but the folder must exist; any
                // failure here is swallowed.
                File.AppendAllText(Errorlogpath, message);
            }
            catch (Exception)
            {
            }
            finally { }
            return true;
        }
    }
    /// <summary>
    /// Request body for the logging endpoint; Json.NET writes each property under its own name.
    /// </summary>
    public class ErrorLogInfo
    {
        public string ErrorPage { get; set; }
        public string ErrorMethod { get; set; }
        public string ErrorType { get; set; }
        public string ErrorMessage { get; set; }
        public int ErrorLine { get; set; }
        public int LoggedInUser { get; set; }
    }
}
