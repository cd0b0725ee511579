/*
 * Starts a local netDumbster server on the port that a default SmtpClient reads from App.config,
 * sends one exception mail and checks what arrived.
 */
using System;
using System.Net.Mail;
using Common.Net;
using netDumbster.smtp;
using Xunit;

namespace Common.Tests
{
    public class EmailTests
    {
        [Fact]
        public void SendExceptionMail_ReachesTheServerOfTheAppConfig()
        {
            // App.config names 127.0.0.1 and the port; SmtpClient reads the same section.
            using (var server = SimpleSmtpServer.Start(new SmtpClient().Port))
            {
                try
                {
                    // A thrown and caught exception, like a real failure.
                    throw new InvalidOperationException("disk on fire");
                }
                catch (Exception ex)
                {
                    Email.SendExceptionMail("user@mail.example", ex);
                }

                // Exactly one message must arrive, with subject "Exception Mail " plus the
                // address, and a body holding the OS key and exception message.
                Assert.Equal(1, server.ReceivedEmailCount);
                var mail = server.ReceivedEmail[0];
                Assert.Equal("Exception Mail user@mail.example", mail.Subject);
                string body = mail.MessageParts[0].BodyData;
                Assert.Contains(Consts.GetOSVersion(), body);
                Assert.Contains("disk on fire", body);
            }
        }
    }
}
