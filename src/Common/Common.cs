/*
 * Sends HTML mail through SMTP and text messages through an HTTP API, taking hosts, credentials
 * and keys from appSettings, and turns HTML into PDF bytes that sendEmail attaches. Both send
 * methods replace the caller's recipient with a configured default whenever that setting is
 * non-empty, and append a notice when AppEnvironment is "Test". Exceptions in either send are
 * rethrown to the caller.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Net.Mail;
using RestSharp;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.html.simpleparser;
using System.Configuration;

namespace B2CPortal.Common
{
    public class Common
    {
        /// <summary>
        /// Returns 1 whenever it returns, because any failure while building or sending the message
        /// is rethrown instead of leaving 0.
        /// </summary>
        public int sendEmail(String htmlPaymentReceiptstring = "", String PaymentFileName = "", String subject = "", String Body = "", String ToEmailIds = "",
                             String CCEmailIds = "", String BCCEmailIds = "", Int32 UserId = 0, string InvoiceHtml = "", string InvoicepdfName = "")
        { Int32 isSubmit = 0;

            string destList = ConfigurationManager.AppSettings["DefaultToEmailId"].ToString();

            // A non-empty DefaultToEmailId replaces all To addresses passed in; CC and BCC stay as
            // given.
            if (destList != "")
            {
                ToEmailIds = destList;
            }

            string _appEnvironment = ConfigurationManager.AppSettings["AppEnvironment"].ToString();
            if (_appEnvironment == "Test")
            {
                // Only a body containing a closing </body> tag gets the notice; other bodies are
                // sent unchanged.
                Body = Body.Replace("</body>", "<br /><br /><big><b>Kindly Ignore, its for the test purpose.Sorry for inconvenience.</b></big></body>");
            }
            String Host = ConfigurationManager.AppSettings["Host"].ToString();
            String FromAddress = ConfigurationManager.AppSettings["FromAddress"].ToString();
             String UserName = ConfigurationManager.AppSettings["UserName"].ToString();
            String Password = ConfigurationManager.AppSettings["Password"].ToString();
            Int32 Port = Convert.ToInt32(ConfigurationManager.AppSettings["Port"]);
            try
            {
                using (MailMessage WebMail = new MailMessage())
                {
                    WebMail.From = new MailAddress(FromAddress);
                    WebMail.Subject = subject;
                    WebMail.Body = Body;
                    // At most one PDF is attached: the receipt when only the receipt HTML and name
                    // are set, the invoice when only the invoice pair is set; any other mix, such
                    // as both pairs filled, sends no attachment.
                    if ((htmlPaymentReceiptstring != "") && (PaymentFileName != "") && (InvoiceHtml == "") && (InvoicepdfName == ""))
                    {
                        byte[] pdfbytes = MakePdf(htmlPaymentReceiptstring);
                        WebMail.Attachments.Add(new Attachment(new MemoryStream(pdfbytes), PaymentFileName));
                    }
                    else if ((htmlPaymentReceiptstring == "") && (PaymentFileName == "") && (InvoiceHtml != "") && (InvoicepdfName != ""))
                    {
                        byte[] pdfbytes = MakePdf(InvoiceHtml);
                        WebMail.Attachments.Add(new Attachment(new MemoryStream(pdfbytes), InvoicepdfName));
                    }

                    WebMail.IsBodyHtml = true;
                    // Addresses are split on ';' only; an empty entry, from an empty string or a
                    // trailing ';', makes MailAddress throw.
                    string[] tomail = ToEmailIds.Split(';');
                    foreach (var toEmailId in tomail)
                    {
                        WebMail.To.Add(new MailAddress(toEmailId));
                    }
                    // CC and BCC are split only when non-empty, unlike To, which is always split.
                    if (!String.IsNullOrEmpty(CCEmailIds))
                    {
                        string[] ccmail = CCEmailIds.Split(';');
                        foreach (var ccEmailId in ccmail)
                        {
                            WebMail.CC.Add(new MailAddress(ccEmailId));
                        }
                    }
                    if (!String.IsNullOrEmpty(BCCEmailIds))
                    {
                        string[] bccmail = BCCEmailIds.Split(';');
                        foreach (var bccEmailId in bccmail)
                        {
                            WebMail.Bcc.Add(new MailAddress(bccEmailId));
                        }
                    }
                    using (SmtpClient smtp = new SmtpClient())
                    {
                        smtp.Host = Host;
                        smtp.EnableSsl = true;
                        System.Net.NetworkCredential NetworkCred = new System.Net.NetworkCredential();
                        NetworkCred.UserName = UserName;
                        NetworkCred.Password = Password;
                        smtp.UseDefaultCredentials = true;
                        // Credentials is set after UseDefaultCredentials, and in SmtpClient the
                        // later of the two assignments decides what is sent, here the configured
                        // user name and password.
                        smtp.Credentials = NetworkCred;
                        smtp.Port = Port;
                        smtp.Send(WebMail);
                    }
                    isSubmit = 1;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return isSubmit;
        }

        public String SendSMS(String Key = "", String Password = "", String RecipientNumber = "", String msg = "", Int32 UserId = 0)
        {
            // A non-empty DefaultContactNo replaces the number passed in.
            string DestNumber = ConfigurationManager.AppSettings["DefaultContactNo"].ToString();
            if(DestNumber!="")
            {
                RecipientNumber= DestNumber;
            }

            String result = String.Empty;

            string strAuthkey = string.Empty;
            string strSenderId = string.Empty;
            string _userName = string.Empty;


            _userName = ConfigurationManager.AppSettings["SMSUserName"].ToString();
            strAuthkey = ConfigurationManager.AppSettings["Authkey"].ToString();
            strSenderId = ConfigurationManager.AppSettings["Sender"].ToString();

            String _appEnvironment = ConfigurationManager.AppSettings["AppEnvironment"].ToString();
            if (_appEnvironment == "Test")
            {
                msg = msg + Environment.NewLine + "Kindly Ignore, its for the test purpose.Sorry for inconvenience.";
            }           

            // Line breaks become the literal two-character sequences \n and \r before URL
            // escaping, so "Hi\r\nBye" is sent as text=Hi%5Cr%5CnBye.
            string msgBodytemp = msg.Replace("\n", "\\n").Replace("\r", "\\r"); 
            try
            {

                // Every value travels in the query string; only the message text is escaped.
                string sendSMSURI = "https://quicksmart.in/api/pushsms?user=" + _userName + "&authkey=" + strAuthkey + "&sender=" + strSenderId + "&mobile=" + RecipientNumber + "&text=" + Uri.EscapeDataString(msgBodytemp) + "&rpt=1";
                var client = new RestClient(sendSMSURI);
                // The POST carries no body; the SMS data is entirely in the URL.
                var request = new RestRequest(Method.POST);
                IRestResponse response = client.Execute(request);
                // The result is the status code name, such as "OK"; the response body is not read.
                result = Convert.ToString(response.StatusCode);
            }

            catch (Exception ex)
            {
                throw ex;
            }


            return result;


        }
        /// <summary>
        /// Renders HTML through iTextSharp's HTMLWorker onto A4 pages with 10-point margins left,
        /// right and top and none at the bottom, and returns the PDF bytes.
        /// </summary>
        public byte[] MakePdf(String htmlPaymentReceiptstring)
        {
            byte[] buf = null;
            StringReader sr = new StringReader(htmlPaymentReceiptstring);
            iTextSharp.text.Document pdfDoc = new iTextSharp.text.Document(PageSize.A4, 10f, 10f, 10f, 0f);
            
            HTMLWorker htmlparser = new HTMLWorker(pdfDoc);
            using (MemoryStream memoryStream = new MemoryStream())
            {
                // The writer must be attached before Open so that the content parsed next is
                // written into memoryStream.
                PdfWriter writer = PdfWriter.GetInstance(pdfDoc, memoryStream);
                pdfDoc.Open();
                htmlparser.Parse(sr);
                pdfDoc.Close();
                // The bytes are taken after pdfDoc.Close, when the document has been finished;
                // ToArray also works on a closed MemoryStream.
                buf = memoryStream.ToArray();
                memoryStream.Close();

            } return buf;
        }
    }
}
