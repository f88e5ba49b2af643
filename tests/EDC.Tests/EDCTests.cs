using System;
using System.Globalization;
using System.IO;
using Xunit;

namespace WelroZo.Tests
{
	/// <summary>
	/// Tests of EDC.AcceptPayment; each test reads its reply from its own temporary working directory.
	/// </summary>
	public class EDCTests : IDisposable
	{
		/// <summary>
		/// This is captured at field initialisation, before the constructor changes directory, so
		/// Dispose can return here.
		/// </summary>
		private readonly string startDir = Directory.GetCurrentDirectory();
		private readonly string workDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		public EDCTests()
		{
			Directory.CreateDirectory(workDir);
			// EDC reads PaymentPlugin.response by relative path, so the working directory decides
			// which reply a test sees.
			Directory.SetCurrentDirectory(workDir);
			// A comma-decimal culture: the gateway's dot-decimal amount must still read right.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		}//end of public EDCTests()

		public void Dispose()
		{
			// Leave workDir before deleting it.
			Directory.SetCurrentDirectory(startDir);
			Directory.Delete(workDir, true);
		}//end of public void Dispose()

		/// <summary>
		/// Pays a bill of 1250.50 as the billing program does; out values after success come back in rest.
		/// </summary>
		private static void Pay(out bool success, out object[] rest)
		{
			new EDC().AcceptPayment("B-1", new DateTime(2026, 12, 13), "9999999999", "Customer", "c@example.com",
				1250.50m, 0.00m, 1250.50m, 1250.50m,
				out success, out decimal approvedDebitAmount, out string txn_ref_no, out string remarks,
				out string message, out bool showMessage, out string messageDisplayMode, out string messageType,
				out string bank_name, out string card_type, out string card_number, out string card_validity,
				out string raw_response);
			// The order follows the out parameters, so one array comparison checks them all.
			rest = new object[] { approvedDebitAmount, txn_ref_no, remarks, message, showMessage, messageDisplayMode,
				messageType, bank_name, card_type, card_number, card_validity, raw_response };
		}//end of private static void Pay()

		[Fact]
		public void ApprovedReplyComesBackTrimmedAndParsed()
		{
			// Padded fields and a lowercase "true" show that values are trimmed and parsed
			// case-insensitively.
			File.WriteAllText("PaymentPlugin.response",
				" True | 1250.50 | TXN123 | Approved | Payment received | true | INLINE | INFORMATION | State Bank | VISA | XXXX1234 | 12/29 | RAW OK ");

			Pay(out bool success, out object[] rest);

			Assert.True(success);
			Assert.Equal(new object[] { 1250.50m, "TXN123", "Approved", "Payment received", true, "INLINE",
				"INFORMATION", "State Bank", "VISA", "XXXX1234", "12/29", "RAW OK" }, rest);
		}//end of public void ApprovedReplyComesBackTrimmedAndParsed()

		[Theory]
		[InlineData(null, "No response from payment gateway!!")]
		[InlineData("True|1250.50|TXN123|Approved", "Invalid response from payment gateway!!")]
		[InlineData("True|1250.50|TXN123|Approved|Paid|True|POPUP|INFORMATION|Bank|VISA|XXXX1234|12/29|RAW", "Invalid message display mode found from payment gateway!!")]
		[InlineData("True|1250.50|TXN123|Approved|Paid|True|WINDOW|WARNING|Bank|VISA|XXXX1234|12/29|RAW", "Invalid message type found from payment gateway!!")]
		[InlineData("Yes|1250.50|TXN123|Approved|Paid|True|WINDOW|INFORMATION|Bank|VISA|XXXX1234|12/29|RAW", null)]
		public void BadReplyThrowsAndLeavesSuccessFalse(string reply, string error)
		{
			if (reply != null)
				File.WriteAllText("PaymentPlugin.response", reply);
			// Starting at true proves AcceptPayment sets success false before throwing.
			bool success = true;

			Exception thrown = Record.Exception(() => Pay(out success, out _));

			// A null error marks the "Yes" case, which fails as a FormatException rather than a
			// gateway message.
			if (error == null)
				Assert.IsType<FormatException>(thrown);
			else
				Assert.Equal(error, Assert.IsType<Exception>(thrown).Message);
			Assert.False(success);
		}//end of public void BadReplyThrowsAndLeavesSuccessFalse()
	}//end of class EDCTests
}//end of NameSpace WelroZo.Tests
