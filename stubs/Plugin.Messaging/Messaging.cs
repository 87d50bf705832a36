// Stand-in for Xam.Plugins.Messaging (no registry serves it): e-mails are recorded in Sent, not sent.
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Plugin.Messaging
{
    public interface IEmailMessage
    {
        IList<string> Recipients { get; }

        string Subject { get; }

        string Message { get; }

        IList<string> Attachments { get; }
    }

    public interface IEmailTask
    {
        bool CanSendEmail { get; }

        void SendEmail(string to, string subject, string message);

        void SendEmail(IEmailMessage email);
    }

    public class EmailMessage : IEmailMessage
    {
        public IList<string> Recipients { get; } = new List<string>();

        public string Subject { get; set; }

        public string Message { get; set; }

        public IList<string> Attachments { get; } = new List<string>();
    }

    public class EmailMessageBuilder
    {
        private readonly EmailMessage email = new EmailMessage();

        public EmailMessageBuilder To(string to)
        {
            email.Recipients.Add(to);
            return this;
        }

        public EmailMessageBuilder Subject(string subject)
        {
            email.Subject = subject;
            return this;
        }

        public EmailMessageBuilder WithAttachment(string filePath, string contentType)
        {
            email.Attachments.Add(filePath);
            return this;
        }

        public IEmailMessage Build() => email;
    }

    public class EmailTask : IEmailTask
    {
        public static ConcurrentQueue<IEmailMessage> Sent { get; } = new ConcurrentQueue<IEmailMessage>();

        /// <summary>
        /// Always true here; the plugin reports whether the device can send e-mail.
        /// </summary>
        public bool CanSendEmail => true;

        public void SendEmail(string to, string subject, string message)
        {
            var email = new EmailMessage { Subject = subject, Message = message };
            email.Recipients.Add(to);
            SendEmail(email);
        }

        public void SendEmail(IEmailMessage email)
        {
            // Only queued; the plugin hands the message to the platform's mail app.
            Sent.Enqueue(email);
        }
    }

    public static class CrossMessaging
    {
        public static Messaging Current { get; } = new Messaging();
    }

    public class Messaging
    {
        public IEmailTask EmailMessenger { get; } = new EmailTask();
    }
}
