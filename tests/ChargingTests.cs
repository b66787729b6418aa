/*
 * Tests the top-up screens. The card tests cover the rate labels, clearing the input form, and a
 * charge the test server refuses until GameServer.AcceptCardCharging is set. The SMS tests cover
 * the rate labels, the message text for each operator, and handing the message to MessagingKit.
 * AwardTests.Start provides the logged-in server and the message box. Screen inits go through
 * Enter, since they wait for input rather than finishing.
 */
using System.Linq;
using HutongGames.PlayMaker;
using NativeToolbox;
using UnityEngine;
using Xunit;

public class ChargingTests
{
	[Fact]
	public void CardTopUpIsRefusedWhileUnpaidAndAcceptedOncePaid()
	{
		AwardTests.Start();
		GameObject screen = Harness.Obj("Charge/Card"), rates = Harness.Obj("Charge/Rates");
		Enter(new SDKChargingCardInit { chargingScreen = screen, rateScreen = rates, rateLabels = Labels("Charge/Rates/R", 6) });
		// Entering the card screen hides both the charging screen and the rate screen.
		Assert.False(screen.activeSelf || rates.activeSelf);
		// Card top-ups are one to one: 10.000 buys 10.000 stars.
		Assert.Equal("10.000 = 10.000 Sao", Harness.Text("Charge/Rates/R0"));
		Assert.Equal("500.000 = 500.000 Sao", Harness.Text("Charge/Rates/R5"));

		var card = new FsmString();
		GameObject serial = Harness.Input("Charge/Card/Serial", "old"), pin = Harness.Input("Charge/Card/Pin", "old"), error = Harness.With<UILabel>("Charge/Card/Error");
		// The chosen card arrives in the event data and is copied into selectedCard.
		Fsm.EventData.StringData = "viettel";
		Harness.Run(Harness.Obj("Charge"), new SDKChargingInitCardInput { serialInput = serial, pinInput = pin, errorLabel = error, selectedCard = card });
		UIInput s = serial.GetComponent<UIInput>(), p = pin.GetComponent<UIInput>();
		// Old input text is cleared and the placeholder texts are set.
		Assert.Equal(("", "", "Số serial thẻ", "Mật mã thẻ"), (s.value, p.value, s.defaultText, p.defaultText));
		Assert.False(error.activeSelf);
		Assert.Equal("viettel", card.Value);

		s.value = "SER123";
		p.value = "PIN456";
		Color red = new Color(1, 0, 0, 1), green = new Color(0, 1, 0, 1);
		string Charge() => Harness.Run(Harness.Obj("Charge"), new SDKWSChargeCard { selectedCard = card, serialInput = serial, pinInput = pin, errorLabel = error,
			errorColor = red, successColor = green, successEvent = new FsmEvent("OK"), failEvent = new FsmEvent("FAIL") }, "OK", "FAIL");
		// The charge is refused while the server's flag is false, and the error is shown in the
		// error color.
		Assert.Equal("FAIL", Charge());
		Assert.Equal(("Card not accepted: payment not confirmed", red), (Harness.Text("Charge/Card/Error"), error.GetComponent<UILabel>().color));
		Assert.True(error.activeSelf);

		GameServer.AcceptCardCharging = true;
		// The finally restores the static flag even if the charge fails, so other tests still see
		// refusal.
		try
		{
			Assert.Equal("OK", Charge());
		}
		finally
		{
			GameServer.AcceptCardCharging = false;
		}
		Assert.Equal(("Bạn đã nạp thẻ thành công!", green), (Harness.Text("Charge/Card/Error"), error.GetComponent<UILabel>().color));
		// The 100.000 card is added to the 50.000.000 balance, giving 50.100.000.
		Assert.Equal("playerCharge: VT, 100000, 100000, 50100000", DeltaDNAManager.lastEvent);
	}

	[Fact]
	public void SmsTopUpShowsRatesAndSyntaxAndOpensTheComposer()
	{
		AwardTests.Start();
		GameObject syntax = Harness.Obj("Sms/Syntax");
		Enter(new SDKChargingSMSInit { syntaxScreen = syntax, chargingLabels = Labels("Sms/R", 8) });
		Assert.False(syntax.activeSelf);
		// SMS rates are listed from 100.000 → 40.000 down to 2.000 → 800.
		Assert.Equal("100.000 = 40.000", Harness.Text("Sms/R0"));
		Assert.Equal("2.000 = 800", Harness.Text("Sms/R7"));

		Enter(new SDKChargingSMSSyntax { ChargeValue = 20000, syntaxScreen = syntax, lbVinaphone = Harness.Get<UILabel>("Sms/Syntax/Vina"),
			lbMobifone = Harness.Get<UILabel>("Sms/Syntax/Mobi"), lbViettel = Harness.Get<UILabel>("Sms/Syntax/Viettel") });
		Assert.True(syntax.activeSelf);
		// Two of the operators' messages write the value in thousands (20), and the third writes
		// it in full (20000).
		Assert.Equal(new[] { "GAME NAP player1 20", "GAME NAP player1 20", "GAME NAP player1 20000" },
			new[] { "Vina", "Mobi", "Viettel" }.Select(n => Harness.Text("Sms/Syntax/" + n)));

		Enter(new SDKChargingShowSMS { valueCharge = 20000, simOperator = "viettel" });
		// The composer gets the number and the message body for the chosen operator.
		Assert.Equal(("9029", "GAME NAP player1 20000"), (MessagingKit.lastNumber, MessagingKit.lastBody));
	}

	static FsmGameObject[] Labels(string prefix, int n)
	{
		return Enumerable.Range(0, n).Select(i => (FsmGameObject)Harness.With<UILabel>(prefix + i)).ToArray();
	}

	// These screen actions never finish (the state waits for a button): enter the state and look.
	static void Enter(FsmStateAction action)
	{
		// The action is installed as a state and gets one frame to enter.
		Harness.Fsm(Harness.Obj("Charge"), new[] { action });
		EngineLoop.Run(1);
	}
}
