/*
 * Prepares the card-entry form. Awake sets the placeholder text of the serial and PIN inputs once.
 * Each OnEnter clears both inputs, hides the error label, stores the card type sent with the
 * entering event into selectedCard, and finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class SDKChargingInitCardInput : FsmStateAction
{
    [RequiredField]
    [CheckForComponent(typeof(UIInput))]
    public FsmGameObject serialInput;

    [RequiredField]
    [CheckForComponent(typeof(UIInput))]
    public FsmGameObject pinInput;

    [RequiredField]
    [CheckForComponent(typeof(UILabel))]
    public FsmGameObject errorLabel;

    [RequiredField]
    public FsmString selectedCard;

    #region ACTION LOGIC
    public override void Awake()
    {
        base.Awake();
        serialInput.Value.GetComponent<UIInput>().defaultText = "Số serial thẻ";
        pinInput.Value.GetComponent<UIInput>().defaultText = "Mật mã thẻ";
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // The inputs are cleared on every entry, so a serial or PIN from an earlier attempt never
        // carries over.
        serialInput.Value.GetComponent<UIInput>().value = string.Empty;
        pinInput.Value.GetComponent<UIInput>().value = string.Empty;
        errorLabel.Value.SetActive(false);

        // The event string is copied into an FSM variable so later states can still read the
        // chosen card after the shared event data changes.
        selectedCard.Value = Fsm.EventData.StringData;
        Finish();
    }
    #endregion
}
