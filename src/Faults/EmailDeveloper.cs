using System;
using System.Net.Mail;
using System.Net.Sockets;

namespace SeltaVel.Core.Faults;

/// <summary>
/// Sends bug reports by SMTP, synchronously, to the server in SmtpHost/SmtpPort.
/// </summary>
public static class EmailDeveloper
{
	public static string SmtpHost = "localhost";
	public static int SmtpPort = 25;
	private const string FromAddress = "game@localhost";
	private const string ToAddress = "developer@localhost";

	public static EmailResult SendEmail(string msg, Exception e)
	{
		return SendEmail("Exception: " + msg, msg + Environment.NewLine + Environment.NewLine + e, null);
	}

	/// <summary>
	/// The attachment may be null. It is disposed with the message.
	/// </summary>
	public static EmailResult SendEmail(string subject, string body, Attachment attachment)
	{
		try
		{
			using (MailMessage message = new MailMessage(FromAddress, ToAddress, subject, body))
			using (SmtpClient client = new SmtpClient(SmtpHost, SmtpPort))
			{
				if (attachment != null)
					message.Attachments.Add(attachment);
				client.Send(message);
			}

			return EmailResult.Success;
		}
		catch (Exception ex)
		{
			// The socket error, if any, is somewhere in the chain of inner exceptions.
			for (Exception inner = ex; inner != null; inner = inner.InnerException)
			{
				if (inner is SocketException se)
				{
					return se.SocketErrorCode == SocketError.HostNotFound || se.SocketErrorCode == SocketError.NetworkUnreachable
						? EmailResult.NoInternet
						: EmailResult.SocketException;
				}
			}

			return EmailResult.OtherException;
		}
	}
}
