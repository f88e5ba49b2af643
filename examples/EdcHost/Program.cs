using System;
using WelroZo;

// Stand-in for the billing program that loads the plug-in: pays one bill whose net payable
// amount is the first argument, reading the reply file from the current directory.
decimal netPayable = decimal.Parse(args[0]);
new EDC().AcceptPayment(Guid.NewGuid().ToString(), DateTime.Now, "9999999999", "Walk-in Customer", "customer@example.com",
	netPayable, 0.00m, netPayable, netPayable,
	out bool success, out decimal approvedDebitAmount, out string txn_ref_no, out string remarks,
	out string message, out bool showMessage, out string messageDisplayMode, out string messageType,
	out string bank_name, out string card_type, out string card_number, out string card_validity,
	out string raw_response);

Console.WriteLine($"""
	success={success}
	approvedDebitAmount={approvedDebitAmount}
	txn_ref_no={txn_ref_no}
	remarks={remarks}
	message={message}
	showMessage={showMessage}
	messageDisplayMode={messageDisplayMode}
	messageType={messageType}
	bank_name={bank_name}
	card_type={card_type}
	card_number={card_number}
	card_validity={card_validity}
	raw_response={raw_response}
	""");
