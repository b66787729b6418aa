/*
 * Tests the cash-out actions for cards and bank transfers, the star transfers between players, the
 * balance displays and the history screens, all against the test server. Start logs player1 in,
 * fetches the server settings and builds a message box whose "Show" state is reached through the
 * global "SDK-MESSAGEBOX / Show" event; Box then reads its last text. A choice made on one screen
 * reaches later actions through Fsm.EventData: Choose marks a button and writes the card type and
 * amount there, the request actions read them, and the reset actions clear them. Run executes each
 * action on the "Award" object and returns "OK" or "FAIL".
 */
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class AwardTests
{
	/// <summary>
	/// Each read makes a new event, so no test shares an event instance with another.
	/// </summary>
	static FsmEvent Ok => new FsmEvent("OK");
	static FsmEvent Fail => new FsmEvent("FAIL");
	static string Box => Harness.Text("MsgBox/Box/Text");

	[Fact]
	public void CardAwardLabelsAmountsMarksTheChoiceRequestsAndResets()
	{
		Start();
		FsmGameObject[] cards = Buttons("Card", 3), money = Buttons("Money", 6);
		// Stale event data is planted so the init's clearing of it can be seen below.
		Fsm.EventData.StringData = "old";
		Fsm.EventData.IntData = 7;
		Run(new SDKAwardInitCardScreen { moneyButtons = money });
		// The rate is tenfold: 10.000 VNĐ costs 100.000 stars, and the sixth button gives 500.000
		// VNĐ for 5.000.000.
		Assert.Equal("10.000 VNĐ = 100.000", Harness.Text("Money/B0/Label"));
		Assert.Equal("500.000 VNĐ = 5.000.000", Harness.Text("Money/B5/Label"));
		Assert.Equal(("", 0), (Fsm.EventData.StringData, Fsm.EventData.IntData));

		// Picking the card sets only the type. Picking the amount keeps the type and adds 50000,
		// just as a press on that button would.
		Choose(cards, 2, "viettel", 0);
		Choose(money, 2, "viettel", 50000);
		// The chosen button's default color becomes its pressed color, while the other buttons
		// stay white.
		Assert.Equal(Btn(cards[2]).pressed, Btn(cards[2]).defaultColor);
		Assert.Equal(Color.white, Btn(cards[1]).defaultColor);
		GameObject error = Harness.With<UILabel>("Award/Error");
		// The confirm step only checks the choices already made, so it succeeds with the error
		// label left hidden.
		Assert.Equal("OK", Run(new SDKAwardConfirmRequestCard { errorLabel = error, successEvent = Ok, failEvent = Fail }));
		Assert.False(error.activeSelf);
		Assert.Equal("OK", Run(new SDKWSAwardRequestCard { errorLabel = error, successEvent = Ok, failEvent = Fail }));
		// At the tenfold rate, a 50.000 VNĐ card costs 500.000 stars. The analytics event records
		// the type code, the stars, the money and the balance left: 50.000.000 − 500.000 =
		// 49.500.000.
		Assert.StartsWith("Yêu cầu #5001 đổi thưởng thẻ cào:\r\nLoại thẻ: viettel, mệnh giá: 50.000 VNĐ\r\nSao đổi thưởng: 500.000 SAO\r\n", Box);
		Assert.Equal("playerSell: VT, 500000, 50000, 49500000", DeltaDNAManager.lastEvent);
		// The second request, which uses the code, gets the next number, 5002.
		Assert.Equal("OK", Run(new SDKWSAwardRequestCard2 { otpInput = Harness.Input("Award/Otp", GameServer.Otp), errorLabel = error, successEvent = Ok, failEvent = Fail }));
		Assert.StartsWith("Yêu cầu #5002 ", Box);

		// The reset turns every button white again and clears the event data.
		Run(new SDKAwardResetCardScreen { cardButtons = cards, moneyButtons = money });
		Assert.All(cards.Concat(money), b => Assert.Equal(Color.white, Btn(b).defaultColor));
		Assert.Equal(("", 0), (Fsm.EventData.StringData, Fsm.EventData.IntData));
	}

	[Fact]
	public void BankAwardLabelsLevelsRequestsWithTheFormAndResets()
	{
		Start();
		FsmGameObject[] levels = Buttons("Level", 4);
		Fsm.EventData.IntData = 7;
		Run(new SDKAwardInitBankScreen { levelButtons = levels });
		// Bank levels start at 200.000 VNĐ, which costs 2.000.000 stars.
		Assert.Equal("200.000 VNĐ = 2.000.000", Harness.Text("Level/B0/Label"));
		Assert.Equal(0, Fsm.EventData.IntData);

		// A bank request needs no card type, only the level's amount.
		Choose(levels, 1, "", 500000);
		SDKWSAwardRequestBank bank = BankForm("0901234567", "DongA Bank", "0011000", "Nguyen Van A", "Hoan Kiem", "Ha Noi");
		Assert.Equal("OK", Run(bank));
		Assert.StartsWith("Yêu cầu #5001 đổi thưởng qua ngân hàng:\r\nMức đổi thưởng: 500.000 VNĐ\r\nSao đổi thưởng: 5.000.000 SAO\r\n", Box);
		// The 5.000.000 stars are taken from 50.000.000, leaving 45.000.000.
		Assert.Equal("playerSell: BANK, 5000000, 500000, 45000000", DeltaDNAManager.lastEvent);

		// The reset gets the same input objects the form used, so it can clear exactly those.
		Run(new SDKAwardResetBankScreen { levelButtons = levels, phoneNumberInput = bank.phoneNumberInput, bankNameInput = bank.bankNameInput, accountNumberInput = bank.accountNumberInput,
			accountNameInput = bank.accountNameInput, bankBranchInput = bank.bankBranchInput, bankProvinceInput = bank.bankProvinceInput, errorLabel = bank.errorLabel });
		// All six bank fields, F0 to F5, are emptied.
		Assert.All(Enumerable.Range(0, 6), i => Assert.Equal("", Harness.Get<UIInput>("Bank/F" + i).value));
		Assert.False(bank.errorLabel.Value.activeSelf);
		Assert.All(levels, b => Assert.Equal(Color.white, Btn(b).defaultColor));
		Assert.Equal(0, Fsm.EventData.IntData);
	}

	[Fact]
	public void SendStarPreparesConfirmsByPasswordOrOtpAndResets()
	{
		Start();
		GameObject to = Harness.Input("Star/To", "player2"), amount = Harness.Input("Star/Amount", "100000"), pwd = Harness.Input("Star/Password", "secret2"),
			note = Harness.Input("Star/Note", "gift"), otp = Harness.Input("Star/Otp", GameServer.Otp), error = Harness.With<UILabel>("Star/Error");
		string[] names = { "To", "Amount", "Note", "Real", "Fee" };
		// L returns the summary label with the given name, creating it on first use.
		UILabel L(string n) => Harness.Get<UILabel>("Star/Sum/" + n);
		Assert.Equal("OK", Run(new SDKWSAwardRequestSendStar { accountInput = to, numberInput = amount, passwordInput = pwd, descriptionInput = note, accountLabel = L("To"),
			numberLabel = L("Amount"), descriptionLabel = L("Note"), realStar = L("Real"), fee = L("Fee"), errorLabel = error, successEvent = Ok, failEvent = Fail }));
		// A 1% fee is taken from the amount: of 100.000 sent, 99.000 arrives and 1.000 is the fee.
		Assert.Equal(new[] { "player2", "99.000", "gift", "100.000", "1.000" }, names.Select(n => L(n).text));
		// The prepare step stores the amount that will arrive, not the amount typed.
		Assert.Equal(99000, PlayerPrefs.GetInt("@SendStarAmount"));
		Assert.Equal("OK", Run(new SDKWSConfirmSendStar { accountInput = to, numberInput = amount, passwordInput = pwd, descriptionInput = note, errorLabel = error,
			successEvent = Ok, failEvent = Fail, callbackFsm = Harness.Obj("Award") }));
		Assert.Equal("Chuyển sao thành công.", Box);
		Assert.Equal("playerTrade: 100000, 49900000, 1002", DeltaDNAManager.lastEvent);

		// The amount is changed in place, so the second pair of actions reads 20000 from the same
		// input.
		amount.GetComponent<UIInput>().value = "20000";
		Assert.Equal("OK", Run(new SDKWSAwardRequestSendStar2 { accountInput = to, numberInput = amount, descriptionInput = note, accountLabel = L("To"),
			numberLabel = L("Amount"), descriptionLabel = L("Note"), realStar = L("Real"), fee = L("Fee"), errorLabel = error, successEvent = Ok, failEvent = Fail }));
		// The same 1% applies: of 20.000, 19.800 arrives and 200 is the fee.
		Assert.Equal(new[] { "player2", "19.800", "gift", "20.000", "200" }, names.Select(n => L(n).text));
		Assert.Equal("OK", Run(new SDKWSConfirmSendStar2 { otpInput = otp, accountInput = to, numberInput = amount, descriptionInput = note, errorLabel = error,
			successEvent = Ok, failEvent = Fail, callbackFsm = Harness.Obj("Award") }));
		Assert.Equal("playerTrade: 20000, 49980000, 1002", DeltaDNAManager.lastEvent);

		GameObject error2 = Harness.With<UILabel>("Star/Error2");
		// The reset clears the inputs and summary labels and hides both error labels.
		Run(new SDKAwardResetSendStar { accountInput = to, numberInput = amount, passwordInput = pwd, descriptionInput = note, errorLabel = error, errorLabel2 = error2,
			accountLabel = L("To"), numberLabel = L("Amount"), descriptionLabel = L("Note"), realStar = L("Real"), fee = L("Fee") });
		// The password input is the only one the reset leaves as it was.
		Assert.Equal(new[] { "", "", "", "secret2" }, new[] { to, amount, note, pwd }.Select(o => o.GetComponent<UIInput>().value));
		Assert.All(names, n => Assert.Equal("", L(n).text));
		Assert.False(error.activeSelf || error2.activeSelf);
	}

	[Fact]
	public void BalancesCountUpAndHistoryScreensFill()
	{
		Harness.Reset();
		ActionBase.gameState.userInfo.acc1Chips = 1234000;
		ActionBase.gameState.userInfo.acc2Chips = 5000;
		string[] labels = { "Bal/One", "Bal/Main", "Bal/Sub" };
		// Each balance label gets a UILabelIncrement, so new values count up over frames instead
		// of appearing at once.
		GameObject[] balances = labels.Select(p => Harness.With<UILabel>(p)).Select(o => o.AddComponent<UILabelIncrement>().gameObject).ToArray();
		Run(new SDKAwardShowUserBalance { balanceLabel = balances[0] });
		Run(new SDKAwardShowUserBalanceSub { mainBalanceLabel = balances[1], subBalanceLabel = balances[2] });
		// Sixty frames let the counters reach their targets.
		EngineLoop.Run(60);
		// The single balance and the main balance both show acc1Chips; the sub balance shows
		// acc2Chips.
		Assert.Equal(new[] { "1.234.000", "1.234.000", "5.000" }, labels.Select(Harness.Text));

		Harness.Get<UILabel>("Trade/Id").text = "#5001";
		// The id label reads "#5001", and the action passes on "5001" in the event data.
		Run(new SDKAwardSetIdViewTradeDetail { lbId = Harness.Get<UILabel>("Trade/Id") });
		Assert.Equal("5001", Fsm.EventData.StringData);
		var list = Harness.Get<InfiniteListPopulator>("Trade/List");
		Run(new TradeHistoryInitScreen { InfiniteList = list });
		Assert.Equal(5000, list.rows.Count);
		// Each row's text is tab-separated, starting with a "#" index followed by a time and date.
		Assert.StartsWith("#0\t20:00 26/03/2016\t", list.rows[0].GetComponent<UILabel>().text);

		string[] cells = { "", "/2 Phong", "/3 SaoDat", "/4 KetQua", "/5 GiaiThuong" };
		foreach (string c in cells)
			Harness.Get<UILabel>("Spin/Row" + c).text = "old";
		// Only the row object is passed in, yet its four child cells are cleared too.
		Run(new SpinhistoryInitScreen { rowTexts = new FsmGameObject[] { Harness.Obj("Spin/Row") } });
		Assert.All(cells, c => Assert.Equal("", Harness.Text("Spin/Row" + c)));
		// The spin-history init also sets the event data's int to int.MinValue.
		Assert.Equal(int.MinValue, Fsm.EventData.IntData);
	}

	[Fact]
	public void FormActionsRefuseEmptyFieldsAndShowServerErrors()
	{
		Start();
		GameObject error = Harness.With<UILabel>("Award/Error");
		// Refused hides the label, requires the action to fail and show it, and returns the
		// message shown.
		string Refused(FsmStateAction action, GameObject label)
		{
			label.SetActive(false);
			Assert.Equal("FAIL", Run(action));
			Assert.True(label.activeSelf);
			return label.GetComponent<UILabel>().text;
		}

		// A pin of a single space counts as not entered.
		Assert.Equal("Bạn chưa nhập mật mã của thẻ", Refused(new SDKWSChargeCard { selectedCard = "viettel", serialInput = Harness.Input("Award/Serial", "SER123"),
			pinInput = Harness.Input("Award/Pin", " "), errorLabel = error, failEvent = Fail }, error));
		Fsm.EventData.StringData = "viettel";
		// A card type with an amount of 0 fails as if no denomination had been chosen.
		Fsm.EventData.IntData = 0;
		Assert.Equal("Bạn chưa chọn mệnh giá thẻ", Refused(new SDKAwardConfirmRequestCard { errorLabel = error, successEvent = Ok, failEvent = Fail }, error));
		Fsm.EventData.IntData = 50000;
		Assert.Equal("Bạn chưa nhập mã xác thực", Refused(new SDKWSAwardRequestCard2 { otpInput = Harness.Input("Award/Otp", ""), errorLabel = error, successEvent = Ok, failEvent = Fail }, error));
		// Only the sixth field, the province, is empty, so its message is the one shown.
		SDKWSAwardRequestBank bank = BankForm("0901234567", "DongA Bank", "0011000", "Nguyen Van A", "Hoan Kiem", "");
		Assert.Equal("Bạn chưa nhập tỉnh thành của chi nhánh", Refused(bank, bank.errorLabel.Value));
		Assert.Equal("Bạn chưa nhập nội dung chuyển", Refused(new SDKWSConfirmSendStar { accountInput = Harness.Input("Star/To", "player2"), numberInput = Harness.Input("Star/Amount", "100"),
			passwordInput = Harness.Input("Star/Password", "secret2"), descriptionInput = Harness.Input("Star/Note", ""), errorLabel = error, successEvent = Ok, failEvent = Fail }, error));

		// A wrong code passes the local checks and is refused by the server, whose reply appears
		// in the message box rather than in the label.
		Assert.Equal("FAIL", Run(new SDKWSAwardRequestCard2 { otpInput = Harness.Input("Award/Otp", "000000"), errorLabel = error, successEvent = Ok, failEvent = Fail }));
		Assert.Equal("Wrong verification code", Box);
	}

	/// <summary>The server with player1 logged in, the settings stored as at start, and the message box.</summary>
	internal static void Start()
	{
		Harness.Reset(withServer: true);
		Harness.LogIn();
		// The settings fetch must end FINISHED before any award action runs.
		Assert.Equal("FINISHED", Harness.Run(Harness.Obj("Main"), new SDKWSGetSettings()));
		Fsm box = Harness.Get<PlayMakerFSM>("MsgBox").Fsm;
		box.AddState("Hidden");
		box.AddState("Show", new MessageboxShowMessage { messageText = Harness.With<UILabel>("MsgBox/Box/Text"), acceptButton = Harness.Obj("MsgBox/Box/Ok"),
			acceptDeclineButton = Harness.Obj("MsgBox/Box/OkCancel") });
		// The box enters "Show" only through this global event, which the award actions send.
		box.AddGlobalTransition("SDK-MESSAGEBOX / Show", "Show");
	}

	static string Run(FsmStateAction action)
	{
		return Harness.Run(Harness.Obj("Award"), action, "OK", "FAIL");
	}

	static FsmGameObject[] Buttons(string group, int n)
	{
		// Creates the label at group/Bi/Label, adds a UIButton to its parent Bi and returns Bi.
		// That is why amount texts are read from paths like "Money/B0/Label".
		return Enumerable.Range(0, n).Select(i => (FsmGameObject)Harness.Get<UILabel>(group + "/B" + i + "/Label").transform.parent.gameObject.AddComponent<UIButton>().gameObject).ToArray();
	}

	static UIButton Btn(FsmGameObject button)
	{
		return button.Value.GetComponent<UIButton>();
	}

	// A press on button i of the group: its FSM marks it and sends the choice in the event data.
	static void Choose(FsmGameObject[] group, int i, string card, int amount)
	{
		// Every other button of the group becomes an unselected one.
		Run(new SDKAwardChooseItem { selected = group[i], unselected = group.Where((b, k) => k != i).ToArray() });
		Fsm.EventData.StringData = card;
		Fsm.EventData.IntData = amount;
	}

	static SDKWSAwardRequestBank BankForm(params string[] v)
	{
		// F(i) is the input at Bank/Fi holding v[i]. The order is phone, bank name, account
		// number, account name, branch, province.
		GameObject F(int i) => Harness.Input("Bank/F" + i, v[i]);
		return new SDKWSAwardRequestBank { phoneNumberInput = F(0), bankNameInput = F(1), accountNumberInput = F(2), accountNameInput = F(3), bankBranchInput = F(4),
			bankProvinceInput = F(5), errorLabel = Harness.With<UILabel>("Bank/Error"), successEvent = Ok, failEvent = Fail };
	}
}
