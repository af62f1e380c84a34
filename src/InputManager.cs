/*
 * Each query wraps one of Input's three per-key states: GetKeyDown on the frame a key goes down,
 * GetKeyUp on the frame it comes up, and GetKey while it is held. Keys with several codes go
 * through Any, which holds when any listed code is in that state. Menu, Back and the arrows read
 * one code each, and the numbers have only a down query.
 */
using UnityEngine;
using System;

/// <summary>
/// The remote's keys over UnityEngine.Input: OK is Return (also KeypadEnter and JoystickButton0),
/// Back is Escape, Menu is Menu, and the numbers are Alpha1..5 or Keypad1..5.
/// </summary>
public class InputManager {
	/// <summary>
	/// Any of the three codes counts as OK; their order doesn't matter, since Any stops at the
	/// first match.
	/// </summary>
	static readonly KeyCode[] enterKeys = { KeyCode.Return, KeyCode.KeypadEnter, KeyCode.JoystickButton0 };

	/// <summary>
	/// state is an Input method passed as a delegate, such as Input.GetKeyDown; with no keys the
	/// result is false.
	/// </summary>
	static bool Any(Func<KeyCode, bool> state, params KeyCode[] keys){
		foreach(KeyCode k in keys)
			if(state(k)) return true;
		return false;
	}

	public static bool isKeyDownEnter(){ return Any(Input.GetKeyDown, enterKeys); }
	public static bool isKeyUpEnter(){ return Any(Input.GetKeyUp, enterKeys); }
	public static bool isKeyPressEnter(){ return Any(Input.GetKey, enterKeys); }

	public static bool isKeyDownLeft(){ return Input.GetKeyDown(KeyCode.LeftArrow); }
	public static bool isKeyUpLeft(){ return Input.GetKeyUp(KeyCode.LeftArrow); }
	public static bool isKeyPressLeft(){ return Input.GetKey(KeyCode.LeftArrow); }

	public static bool isKeyDownRight(){ return Input.GetKeyDown(KeyCode.RightArrow); }
	public static bool isKeyUpRight(){ return Input.GetKeyUp(KeyCode.RightArrow); }
	public static bool isKeyPressRight(){ return Input.GetKey(KeyCode.RightArrow); }

	public static bool isKeyDownUp(){ return Input.GetKeyDown(KeyCode.UpArrow); }
	public static bool isKeyUpUp(){ return Input.GetKeyUp(KeyCode.UpArrow); }
	public static bool isKeyPressUp(){ return Input.GetKey(KeyCode.UpArrow); }

	public static bool isKeyDownDown(){ return Input.GetKeyDown(KeyCode.DownArrow); }
	public static bool isKeyUpDown(){ return Input.GetKeyUp(KeyCode.DownArrow); }
	public static bool isKeyPressDown(){ return Input.GetKey(KeyCode.DownArrow); }

	public static bool isKeyDownMenu(){ return Input.GetKeyDown(KeyCode.Menu); }
	public static bool isKeyUpMenu(){ return Input.GetKeyUp(KeyCode.Menu); }
	public static bool isKeyPressMenu(){ return Input.GetKey(KeyCode.Menu); }

	public static bool isKeyDownBack(){ return Input.GetKeyDown(KeyCode.Escape); }
	public static bool isKeyUpBack(){ return Input.GetKeyUp(KeyCode.Escape); }
	public static bool isKeyPressBack(){ return Input.GetKey(KeyCode.Escape); }

	/// <summary>
	/// Either the top-row digit or the keypad digit counts: Keypad3 going down makes isKeyDownNum3
	/// true.
	/// </summary>
	public static bool isKeyDownNum1(){ return Any(Input.GetKeyDown, KeyCode.Alpha1, KeyCode.Keypad1); }
	public static bool isKeyDownNum2(){ return Any(Input.GetKeyDown, KeyCode.Alpha2, KeyCode.Keypad2); }
	public static bool isKeyDownNum3(){ return Any(Input.GetKeyDown, KeyCode.Alpha3, KeyCode.Keypad3); }
	public static bool isKeyDownNum4(){ return Any(Input.GetKeyDown, KeyCode.Alpha4, KeyCode.Keypad4); }
	public static bool isKeyDownNum5(){ return Any(Input.GetKeyDown, KeyCode.Alpha5, KeyCode.Keypad5); }
}
