using UnityEngine;

/// <summary>
/// 游戏开始场景
/// </summary>
public class SceneManag : MonoBehaviour {

    //登录面板
    public UIInput account;
    public UIInput passWord;
    public UILabel logInTip;

    //注册面板
    public UIInput account_Register;
    public UIInput passWord_Register;
    public UIInput repeatPassWord;
    public UILabel register_Tip;
	// Use this for initialization
	void Start () {
        ClearTips();
    }

    /// <summary>
    /// 清空提示文本
    /// </summary>
    public void ClearTips()
    {
        logInTip.text = string.Empty;
        register_Tip.text = string.Empty;
    }

    /// <summary>
    /// 点击登录按钮
    /// </summary>
    public void LogIn()
    {
        // On success Datas.LogIn starts the scene change itself; this method only sets the message.
        if (Datas._instance.LogIn(account.value, passWord.value))
        {
            logInTip.text = "登录成功！正在加载场景......";
        }
        else
        {
            logInTip.text = "用户名或密码不正确！请重新输入";
        }
    }

    /// <summary>
    /// 点击注册按钮
    /// </summary>
    public void Register()
    {
        print(account_Register.value);
        if (Datas._instance.Register(account_Register.value, passWord_Register.value, repeatPassWord.value))
        {
            register_Tip.text = "注册成功！";
        }
        else
        {
            // The same message covers a taken name, an empty field, passwords that differ and no
            // free record.
            register_Tip.text = "请正确填写注册信息！";
        }
        // All fields are cleared whatever the result, including the login fields.
        ClearData();
    }

    /// <summary>
    /// 清空登录面板和注册面板的内容
    /// </summary>
    public void ClearData()
    {
        account.value = string.Empty;
        passWord.value = string.Empty;
        account_Register.value = string.Empty;
        passWord_Register.value = string.Empty;
        repeatPassWord.value = string.Empty;
    }
}
