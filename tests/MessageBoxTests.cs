/*
 * Tests the message-box helpers against boxes built by Box. Each helper broadcasts its box's show
 * event. MessageboxShowMessage fills the labels and shows either the single Accept row or the
 * AcceptDecline row. Pressing a button sends "MESSAGEBOX / Accept" or "MESSAGEBOX / Decline" to
 * the caller FSM, if there is one, and hides the box. The SDK box answers its caller with the same
 * event names as the plain box. A notification shown without a caller moves no FSM when it is
 * accepted.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class MessageBoxTests
{
	[Fact]
	public void HelpersFillTheBoxWhoseButtonsAnswerTheCallerAndClose()
	{
		Harness.Reset();
		Fsm box = Box("MessageBox", "MESSAGEBOX / Show"), sdk = Box("SDKBox", "SDK-MESSAGEBOX / Show");
		// The caller's global transitions let any of its states react to the box's answer.
		Fsm caller = Harness.Obj("Caller").AddComponent<PlayMakerFSM>().Fsm;
		caller.AddState("Wait");
		caller.AddState("Declined");
		caller.AddState("Accepted");
		caller.AddGlobalTransition("MESSAGEBOX / Decline", "Declined");
		caller.AddGlobalTransition("MESSAGEBOX / Accept", "Accepted");
		// One frame starts every FSM in its first state before the helpers broadcast.
		EngineLoop.Run(1);

		MessageBox.ShowConfirmation("Quit?", caller);
		Assert.Equal(new[] { "XÁC NHẬN", "Quit?" }, new[] { Harness.Text("MessageBox/Box/Title"), Harness.Text("MessageBox/Box/Message") });
		// A confirmation shows the box with the two-button row and hides the single Accept row.
		Assert.Equal(new[] { true, false, true }, Rows("MessageBox"));
		box.Event("DECLINE");
		Assert.Equal("Declined", caller.ActiveStateName);
		Assert.False(Harness.Obj("MessageBox/Box").activeSelf);

		SDKMessageBox.ShowNotification("Saved", caller);
		Assert.Equal("Saved", Harness.Text("SDKBox/Box/Message"));
		// A notification shows only the Accept row. The plain box stays hidden, because each box
		// listens only for its own show event.
		Assert.Equal(new[] { true, true, false }, Rows("SDKBox"));
		Assert.False(Harness.Obj("MessageBox/Box").activeSelf);
		sdk.Event("ACCEPT");
		Assert.Equal("Accepted", caller.ActiveStateName);
		Assert.False(Harness.Obj("SDKBox/Box").activeSelf);

		// This puts the caller back in Declined, so any move after the next accept would show.
		caller.Event("MESSAGEBOX / Decline");
		MessageBox.ShowNotification("Done");
		Assert.Equal("THÔNG BÁO", Harness.Text("MessageBox/Box/Title"));
		Assert.Equal(new[] { true, true, false }, Rows("MessageBox"));
		box.Event("ACCEPT");
		Assert.False(Harness.Obj("MessageBox/Box").activeSelf);
		// The notification had no caller, so accepting it leaves the caller where it was.
		Assert.Equal("Declined", caller.ActiveStateName);
	}

	static bool[] Rows(string root)
	{
		// The flags are the box, its Accept row and its AcceptDecline row, in that order.
		return new[] { Harness.Obj(root + "/Box").activeSelf, Harness.Obj(root + "/Box/Accept").activeSelf, Harness.Obj(root + "/Box/AcceptDecline").activeSelf };
	}

	/// <summary>A message box as the screens have it: shown by the broadcast, its buttons sending ACCEPT or DECLINE.</summary>
	internal static Fsm Box(string root, string showEvent)
	{
		// LoginTests also builds its box here, so this setup serves as the shared box for the
		// screens.
		GameObject box = Harness.Obj(root + "/Box");
		var show = new MessageboxShowMessage { messageText = Harness.With<UILabel>(root + "/Box/Message"), acceptButton = Harness.Obj(root + "/Box/Accept"),
			acceptDeclineButton = Harness.Obj(root + "/Box/AcceptDecline") };
		// Only the plain box is given a title label; the SDK box has none.
		if (root == "MessageBox")
			show.titleText = Harness.With<UILabel>(root + "/Box/Title");
		// The box stays hidden until a show event arrives.
		box.SetActive(false);
		Fsm fsm = Harness.Obj(root).AddComponent<PlayMakerFSM>().Fsm;
		fsm.AddState("Idle");
		fsm.AddState("Show", show).AddTransition("ACCEPT", "Accept").AddTransition("DECLINE", "Decline");
		// After sending its answer the box returns to Idle, ready for the next show event.
		fsm.AddState("Accept", new MessageboxCallbackFsm { pressedButton = MessageboxCallbackFsm.PressedButton.AcceptButton, box = box }).AddTransition("FINISHED", "Idle");
		fsm.AddState("Decline", new MessageboxCallbackFsm { pressedButton = MessageboxCallbackFsm.PressedButton.DeclineButton, box = box }).AddTransition("FINISHED", "Idle");
		// The transition is global, so a show event works from Idle as well as from any later
		// state.
		fsm.AddGlobalTransition(showEvent, "Show");
		return fsm;
	}
}
