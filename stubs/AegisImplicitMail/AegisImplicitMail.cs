// Stand-in for the AegisImplicitMail library (no registry here serves it), written from
// PublicLib's callers: each type hands on to System.Net.Mail, which does the real sending.
using System;
using System.ComponentModel;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Text.RegularExpressions;

namespace AegisImplicitMail
{
    public enum SslMode { None, Ssl, Tls, Auto }
    public enum AuthenticationType { Base64, PlainText, UseDefualtCridentials }

    public class MimeMailMessage : MailMessage { }

    public class MimeMailAddress : MailAddress
    {
        public MimeMailAddress(string address) : base(address) { }
        public MimeMailAddress(string address, string displayName) : base(address, Decode(displayName)) { }

        // A display name already written as an RFC 2047 encoded word (=?utf-8?B?...?=) is decoded,
        // because MailAddress encodes it again for the header.
        static string Decode(string name)
        {
            Match m = Regex.Match(name ?? "", @"^=\?([^?]+)\?B\?([^?]*)\?=$", RegexOptions.IgnoreCase);
            return m.Success ? Encoding.GetEncoding(m.Groups[1].Value).GetString(Convert.FromBase64String(m.Groups[2].Value)) : name;
        }
    }

    public class MimeAttachment : Attachment
    {
        public MimeAttachment(string fileName) : base(fileName) { }
    }

    public static class TransferEncoder
    {
        public static string ToBase64(byte[] data) { return Convert.ToBase64String(data); }
    }

    /// <summary>Sends by SMTP through System.Net.Mail.SmtpClient and raises SendCompleted when done.</summary>
    public class SmtpSocketClient
    {
        public string Host { get; set; }
        public int Port { get; set; } = 25;
        public SslMode SslType { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public AuthenticationType AuthenticationMode { get; set; }
        public event AsyncCompletedEventHandler SendCompleted;

        public void SendMail(MimeMailMessage message)
        {
            SmtpClient client = new SmtpClient(Host, Port);
            client.EnableSsl = SslType != SslMode.None;
            if (!string.IsNullOrEmpty(User)) client.Credentials = new NetworkCredential(User, Password);
            client.SendCompleted += (sender, e) =>
            {
                client.Dispose();
                message.Dispose();
                SendCompleted?.Invoke(this, e);
            };
            client.SendAsync(message, null);
        }
    }
}
