/*
 * Plain property holders with no behaviour: mail server settings and credentials, attachment and
 * message descriptions, and a grid column definition that can nest.
 */
using System;
using System.Collections.Generic;

namespace Obmevex.Util
{
    public class MailAccount
    {
        public string POP3Host { get; set; }
        public int POP3Port { get; set; }
        public string SMTPHost { get; set; }
        public int SMTPPort { get; set; }
        public string Account { get; set; }
        public string AccountName { get; set; }
        public string Password { get; set; }
        public bool Ssl { get; set; }
    }

    public class MailFile
    {
        public string FileId { get; set; }
        public string FileName { get; set; }
        public string FileSize { get; set; }
        public DateTime FileTime { get; set; }
        public string FileState { get; set; }
    }

    public class MailModel
    {
        public string UID { get; set; }
        public string To { get; set; }
        public string ToName { get; set; }
        public string CC { get; set; }
        public string CCName { get; set; }
        public string Bcc { get; set; }
        public string BccName { get; set; }
        public string Subject { get; set; }
        public string BodyText { get; set; }
        /// <summary>
        /// Nothing here initialises Attachment, so it is null until a caller assigns a list.
        /// </summary>
        public List<MailFile> Attachment { get; set; }
        public DateTime Date { get; set; }
    }

    public class jfGridModel
    {
        public string name { get; set; }
        public string label { get; set; }
        public int width { get; set; }
        public string align { get; set; }
        public int height { get; set; }
        public string hidden { get; set; }
        /// <summary>
        /// children holds further jfGridModel entries, so column definitions can form a multi-level
        /// tree.
        /// </summary>
        public List<jfGridModel> children { get; set; }
    }

}
