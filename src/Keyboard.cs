/*
 * Exposes input checks as static properties that forward to InputManager at each read, so callers
 * poll them rather than cache them. A few properties change the mapping per publishing channel or
 * payment state; the rest pass the InputManager result straight through.
 */
using UnityEngine;


public class Keyboard  
{
	public static bool isKeyDownNum1{
		get{ return InputManager.isKeyDownNum1() ; }
	}

	public static bool isKeyDownNum2{
		get{ return InputManager.isKeyDownNum2() ; }
	}

	public static bool isKeyDownNum3{
		get{ return InputManager.isKeyDownNum3() ; }
	}

    public static bool isKeyDownNum4
    {
        get { return InputManager.isKeyDownNum4(); }
    }

    public static bool isKeyDownNum5
    {
        get { return InputManager.isKeyDownNum5(); }
    }
	
	/// <summary>
	/// On the channel this compares against, confirm fires on key release through isKeyUpEnter
	/// instead of on press, so isKeyDownEnter and isKeyUpEnter report the same thing there.
	/// </summary>
	public static bool isKeyDownEnter{
		get{ return PublishConfig.CHANNEL == "shiboyun"? InputManager.isKeyUpEnter() : InputManager.isKeyDownEnter();}
	}

    public static bool isKeyUpEnter
    {
        get { return InputManager.isKeyUpEnter() ; }
    }

    public static bool isKeyPressEnter
    {
        get { return InputManager.isKeyPressEnter(); }
    }

    public static bool isKeyDownLeft{
		get{ return InputManager.isKeyDownLeft() ; }
	}

    public static bool isKeyUpLeft
    {
        get { return InputManager.isKeyUpLeft(); }
    }

    public static bool isKeyPressLeft
    {
        get { return InputManager.isKeyPressLeft(); }
    }
	
	public static bool isKeyDownRight{
		get{ return InputManager.isKeyDownRight() ; }
	}

    public static bool isKeyUpRight
    {
        get { return InputManager.isKeyUpRight(); }
    }

    public static bool isKeyPressRight
    {
        get { return InputManager.isKeyPressRight(); }
    }
	
	public static bool isKeyDownUp{
		get{ return InputManager.isKeyDownUp() ; }
	}

    public static bool isKeyUpUp
    {
        get { return InputManager.isKeyUpUp(); }
    }

    public static bool isKeyPressUp
    {
        get { return InputManager.isKeyPressUp(); }
    }

	public static bool isKeyDownDown{
		get{ return InputManager.isKeyDownDown() ; }
	}

    public static bool isKeyUpDown
    {
        get { return InputManager.isKeyUpDown(); }
    }

    public static bool isKeyPressDown
    {
        get { return InputManager.isKeyPressDown(); }
    }

    /// <summary>
    /// On that same channel, menu comes from the Num1 key-down check instead of the menu key, so
    /// the two properties overlap there.
    /// </summary>
    public static bool isKeyDownMenu
    {
        get { return PublishConfig.CHANNEL == "shiboyun" ? InputManager.isKeyDownNum1() : InputManager.isKeyDownMenu(); }
    }

	public static bool isKeyUpMenu
	{
		get{ return InputManager.isKeyUpMenu() ; }
	}

	public static bool isKeyPressMenu
	{
		get{ return InputManager.isKeyPressMenu() ; }
	}

	/// <summary>
	/// With SDK payment, back is reported as InputManager gives it. Otherwise it reads false while
	/// PayCenter.Instance.bShowedWebView is true. Only this property is gated this way.
	/// </summary>
	public static bool isKeyDownBack
	{
		get{
            if (PayCenter.isPayWithSDK)
            {
                return InputManager.isKeyDownBack();
            }
            else
            {
                return InputManager.isKeyDownBack() && !PayCenter.Instance.bShowedWebView;
            }
        }
	}

    /// <summary>
    /// Unlike isKeyDownBack, this ignores payment state.
    /// </summary>
    public static bool isKeyUpBack
    {
        get{ return InputManager.isKeyUpBack() ; }
    }

    public static bool isKeyPressBack
    {
        get{ return InputManager.isKeyPressBack() ; }
    }


}
