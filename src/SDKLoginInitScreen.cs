/*
 * Prepares the login form. Awake sets placeholder texts for the account and password inputs.
 * OnEnter refills those inputs from the username and password preferences, hides the error label
 * and finishes.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;

public class SDKLoginInitScreen : FsmStateAction
{
    [RequiredField]
    [CheckForComponent(typeof(UIInput))]
    public FsmGameObject accountNameInput;

    [RequiredField]
    [CheckForComponent(typeof(UIInput))]
    public FsmGameObject passwordInput;

    [RequiredField]
    [CheckForComponent(typeof(UILabel))]
    public FsmGameObject errorLabel;

    #region ACTION LOGIC
    public override void Awake()
    {
        base.Awake();
        accountNameInput.Value.GetComponent<UIInput>().defaultText = "Tên tài khoản";
        passwordInput.Value.GetComponent<UIInput>().defaultText = "Mật khẩu";
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // A missing preference gives an empty field, so a first login starts blank while later
        // ones show the saved values.
        accountNameInput.Value.GetComponent<UIInput>().value = PlayerPrefs.GetString("username", String.Empty);
        passwordInput.Value.GetComponent<UIInput>().value = PlayerPrefs.GetString("password", String.Empty);
        errorLabel.Value.SetActive(false);
        Finish();
    }

    #endregion
}
