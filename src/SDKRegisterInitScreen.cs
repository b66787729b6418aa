/*
 * Resets the registration form on entry. The account, email, phone, password and retyped-password
 * inputs are emptied, the error label is hidden, and the action finishes at once. Unlike the login
 * screen it sets no placeholders and restores no saved values, so every visit starts from an empty
 * form.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;

public class SDKRegisterInitScreen : FsmStateAction
{
    [RequiredField]
    [CheckForComponent(typeof(UIInput))]
    public FsmGameObject accountNameInput;

    [RequiredField]
    [CheckForComponent(typeof(UIInput))]
    public FsmGameObject emailInput;

    [RequiredField]
    [CheckForComponent(typeof(UIInput))]
    public FsmGameObject phoneInput;

    [RequiredField]
    [CheckForComponent(typeof(UIInput))]
    public FsmGameObject passwordInput;

    [RequiredField]
    [CheckForComponent(typeof(UIInput))]
    public FsmGameObject retypedPasswordInput;

    [RequiredField]
    [CheckForComponent(typeof(UILabel))]
    public FsmGameObject errorLabel;

    #region ACTION LOGIC
    public override void OnEnter()
    {
        base.OnEnter();
        accountNameInput.Value.GetComponent<UIInput>().value = String.Empty;
        emailInput.Value.GetComponent<UIInput>().value = String.Empty;
        phoneInput.Value.GetComponent<UIInput>().value = String.Empty;
        passwordInput.Value.GetComponent<UIInput>().value = String.Empty;
        retypedPasswordInput.Value.GetComponent<UIInput>().value = String.Empty;
        // Hiding the label keeps an error from an earlier attempt from showing on the fresh form.
        errorLabel.Value.SetActive(false);
        Finish();
    }
    #endregion
}
