/*
 * Puts the stored account name and phone number into two fixed password-recovery instruction
 * texts. Colour markup shows both values in black.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class SDKForgotPassVerifyInit : ActionBase
{
    [RequiredField]
    public UILabel labelName;

    [RequiredField]
    public UILabel labelPhone;

    public override void OnEnter()
    {
        labelName.text = "Chúng tôi sẽ giúp bạn khôi phục mật khẩu cho tài khoản [c][000000]" + gameState.userInfo.accountName;
        labelPhone.text = "Sử dụng số điện thoại [c][000000]" + gameState.userInfo.phone + "[-][/c] bạn đã đăng ký để soạn tin nhắn SMS theo cú pháp [c][000000]ALLALIO OTP gửi 8088";
    }
}
