/*
 * Fills the account screen labels from the user info. It shows the account name when no display
 * name is set, and a placeholder text when email or phone is empty.
 */
using UnityEngine;

using HutongGames.PlayMaker;

public class SDKAccountInitScreen : ActionBase
{
	[RequiredField]
	public UILabel lbAccount;
	[RequiredField]
	public UILabel lbDisplayName;
	[RequiredField]
	public UILabel lbEmail;
	[RequiredField]
	public UILabel lbPhone;

	public override void OnEnter()
	{
		base.OnEnter();
		
		// Set value
		lbAccount.text = gameState.userInfo.accountName;
		lbDisplayName.text = gameState.userInfo.displayName == string.Empty ? gameState.userInfo.accountName : gameState.userInfo.displayName;
		lbEmail.text = gameState.userInfo.email == string.Empty ? "(chưa có)" : gameState.userInfo.email;
		lbPhone.text = gameState.userInfo.phone == string.Empty ? "(chưa có)" : gameState.userInfo.phone;

		Finish();
	}
}
