using System;
using System.Globalization;
using System.IO;

namespace WelroZo
{
	/// <summary>
	/// EDC class for accepting and processing payment via EDC machine.
	/// </summary>
	public class EDC
	{
		/// <summary>
		/// Accepts payment via EDC machine.
		/// </summary>
		/// <param name="BillGUID">GUID of bill/order.</param>
		/// <param name="BillDate">Date of bill/order.</param>
		/// <param name="CustomerMobile">Mobile of member/customer whose bill/order is to be paid.</param>
		/// <param name="CustomerName">Name of member/customer whose bill/order is to be paid.</param>
		/// <param name="CustomerEmail">Email of member/customer whose bill/order is to be paid.</param>
		/// <param name="NetAmount">Actual amount of the bill/order exclusive of round off.</param>
		/// <param name="RoundOff">Round off amount of the bill/order.</param>
		/// <param name="NetPayable">Net payable amount of the bill/order.</param>
		/// <param name="proposedDebitAmount">Amount to be transact on the credit/debit card.</param>
		/// <param name="success">True implies payment is successfully done else False.</param>
		/// <param name="approvedDebitAmount">Approved/received amount after processing payment.</param>
		/// <param name="txn_ref_no">Bank transaction reference number.</param>
		/// <param name="remarks">Remarks given by bank upon payment processing.</param>
		/// <param name="message">Message to display using this plug-in. Message to be displayed is private property of the plug-in.</param>
		/// <param name="showMessage">Implies whether or not to show message back to client.</param>
		/// <param name="messageDisplayMode">Message display mode (INLINE/WINDOW)</param>
		/// <param name="messageType">Message type (INFORMATION/ERROR)</param>
		/// <param name="bank_name">Bank name.</param>
		/// <param name="card_type">Card type (VISA/MASTERCARD/RUPAY/SBI BUDDY/AMERICAN EXPRESS).</param>
		/// <param name="card_number">Credit/Debit card number (masked).</param>
		/// <param name="card_validity">Validity of the card.</param>
		/// <param name="raw_response">Raw response from payment gateway.</param>
		public void AcceptPayment(
			string BillGUID,
			DateTime BillDate,
			string CustomerMobile,
			string CustomerName,
			string CustomerEmail,
			decimal NetAmount,
			decimal RoundOff,
			decimal NetPayable,
			decimal proposedDebitAmount,
			out bool success,
			out decimal approvedDebitAmount,
			out string txn_ref_no,
			out string remarks,
			out string message,
			out bool showMessage,
			out string messageDisplayMode,
			out string messageType,
			out string bank_name,
			out string card_type,
			out string card_number,
			out string card_validity,
			out string raw_response)
		{
			// Every out parameter gets a default first, so the method always compiles and callers
			// see a declined, empty result if reading the response throws.
			success = false;
			approvedDebitAmount = 0.00m;
			txn_ref_no = "";
			remarks = "";
			message = "";
			showMessage = false;
			messageDisplayMode = "WINDOW";
			messageType = "INFORMATION";
			bank_name = "";
			card_type = "";
			card_number = "";
			card_validity = "";
			raw_response = "";

			// The response file is looked up relative to the process working directory, not the
			// plug-in's folder.
			if (!File.Exists("PaymentPlugin.response"))
				throw new Exception("No response from payment gateway!!");
			
			string txt = File.ReadAllText("PaymentPlugin.response");
			string[] resp = txt.Split(new char[] { '|' }, 13);
			
			// The file must split into at least 13 pipe-separated fields; anything after the
			// twelfth pipe, pipes included, is the raw response (field 12).
			if (resp.Length < 13)
				throw new Exception("Invalid response from payment gateway!!");

			// Display mode and type are checked before any out value is overwritten, so a rejected
			// file leaves the caller with the defaults set above.
			if (resp[6].Trim() != "WINDOW" && resp[6].Trim() != "INLINE")
				throw new Exception("Invalid message display mode found from payment gateway!!");
			if (resp[7].Trim() != "ERROR" && resp[7].Trim() != "INFORMATION")
				throw new Exception("Invalid message type found from payment gateway!!");

			// Boolean.Parse accepts only "True"/"False" in any case, with surrounding whitespace;
			// anything else throws, after which the out values keep their defaults.
			success = Boolean.Parse(resp[0]);
			// The gateway writes a dot-decimal amount, so it is parsed with the invariant culture
			// whatever the machine's culture is; "1,250.50" reads as 1250.50.
			approvedDebitAmount= decimal.Parse(resp[1], CultureInfo.InvariantCulture);
			txn_ref_no = resp[2].Trim();
			remarks = resp[3].Trim();
			message = resp[4].Trim();
			showMessage = Boolean.Parse(resp[5]);
			messageDisplayMode = resp[6].Trim();
			messageType = resp[7].Trim();
			bank_name = resp[8].Trim();
			card_type = resp[9].Trim();
			card_number = resp[10].Trim();
			card_validity = resp[11].Trim();
			raw_response = resp[12].Trim();
		}//end of public void AcceptPayment()
	}//end of class EDC
}//end of NameSpace WelroZo
