/*
 * Reports an exception by building an HTML body from the assembly version, the OS version, the
 * exception's text, message and stack trace, and the local time, then mailing it through
 * SmtpClient to a fixed recipient. SendExceptionMail is the public entry point and calls SendMail
 * with no attachment. Any failure while building or sending is caught and discarded, so callers
 * never get an error from the report itself.
 */
using System;
using System.Text;

namespace Common.Net
{
    public class Email
    {
        private static readonly string smtpServer = "smtp.gmail.com";
        private static readonly string exceptionMailTo = "error-reports@mail.example";
        private static readonly string sFrom = "crash-sender@mail.example";

        /// <summary>
        /// The user email appears only in the subject line. Body lines are separated with HTML line
        /// breaks because SendMail marks the body as HTML.
        /// </summary>
        public static void SendExceptionMail(string userEmail, Exception ex)
        {
            try
            {
                StringBuilder builder = new StringBuilder();
                builder.Append(@"App Version: " + typeof(Email).Assembly.GetName().Version + "<br />");
                builder.Append(@"<br />");
                builder.Append(@"OS Version: ");
                builder.Append(Consts.GetOSVersion() + "<br />");
                builder.Append(@"Exception:" + "<br />");
                builder.Append(ex.ToString() + "<br />");
                builder.Append(@"Exception:" + "<br />");
                builder.Append(ex.Message);
                builder.Append(@"Exception:" + "<br />");
                builder.Append(ex.StackTrace);
                builder.Append(@"<br />");
                builder.Append(DateTime.Now);

                SendMail(exceptionMailTo, "Exception Mail " + userEmail, builder.ToString(), null);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// When files is not null it is a single file path, attached as Base64 under its own file
        /// name. Null sends no attachment.
        /// </summary>
        private static void SendMail(string to, string subject, string body, string files)
        {
            System.Net.Mail.MailMessage message = new System.Net.Mail.MailMessage();
            message.From = new System.Net.Mail.MailAddress(sFrom.Trim());
            message.To.Add(to.Trim());
            message.Subject = subject;
            message.SubjectEncoding = System.Text.Encoding.UTF8;
            message.Body = body;
            message.BodyEncoding = System.Text.Encoding.UTF8;
            message.IsBodyHtml = true;

            if (files != null)
            {
                System.Net.Mail.Attachment att = new System.Net.Mail.Attachment(files);
                att.TransferEncoding = System.Net.Mime.TransferEncoding.Base64;
                att.ContentDisposition.Inline = true;
                att.ContentDisposition.DispositionType = System.Net.Mime.DispositionTypeNames.Attachment;
                att.Name = System.IO.Path.GetFileName(files);
                att.NameEncoding = System.Text.Encoding.UTF8;
                message.Attachments.Add(att);
            }

            // Host, port, SSL and the account's user name and password come from the app config
            // when set there; the host falls back to smtpServer.
            System.Net.Mail.SmtpClient client = new System.Net.Mail.SmtpClient();
            if (string.IsNullOrEmpty(client.Host))
                client.Host = smtpServer;

            // The using blocks dispose the message, which also disposes its attachments, and the
            // client, whether Send returns or throws.
            using (message)
            using (client)
                client.Send(message);
        }
    }
}
