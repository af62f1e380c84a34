using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// Tips, confirms and reward dialogs, built in code under the canvas that setCanvas was given.
/// They stack, and the newest takes the keys.
/// </summary>
public class DialogGlobal {
	class Dialog {
		public GameObject root;
		public Action onOk;
		public bool okSelected = true;
	}

	const string TIPS = "dialogTips";
	const string CONFIRM = "dialogConfirm";
	const string GET_ITEM = "dialogGetItem";
	static Transform canvas;
	static List<Dialog> dialogs = new List<Dialog>();

	public static void setCanvas(Transform _canvas){
		canvas = _canvas;
	}

	static GameObject NewObject(string name, Transform parent){
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent);
		return go;
	}

	static void NewText(string name, Transform parent, string text){
		NewObject(name, parent).AddComponent<Text>().text = text;
	}

	static Dialog Open(string kind, string text){
		Dialog d = new Dialog();
		d.root = NewObject(kind, canvas);
		if(text != null){
			NewText("Text", d.root.transform, text);
		}
		dialogs.Add(d);
		return d;
	}

	static Dialog Newest(string kind){
		Dialog found = dialogs.FindLast(d => d.root != null && d.root.name == kind);
		return found != null ? found : Open(kind, null);
	}

	public static void dialogTips(string text){
		Open(TIPS, text);
	}

	/// <summary>
	/// The payment's result.
	/// </summary>
	public static void dialogTips(bool success = true){
		dialogTips(success ? "购买成功" : "购买失败");
	}

	/// <summary>
	/// 确定 runs the action; 取消 or Back only closes it. 确定 is selected first.
	/// </summary>
	public static void dialogConfirm(string text, Action action){
		Dialog d = Open(CONFIRM, text);
		d.onOk = action;
		foreach(string button in new string[]{"确定", "取消"}){
			GameObject go = NewObject(button, d.root.transform);
			NewText("Text", go.transform, button);
			NewObject("xz", go.transform);
		}
		Select(d, true);
	}

	public static void confirmSwitchDefault(){
		Select(Newest(CONFIRM), false);
	}

	static void Select(Dialog d, bool ok){
		d.okSelected = ok;
		d.root.transform.FindChild("确定").FindChild("xz").gameObject.SetActive(ok);
		d.root.transform.FindChild("取消").FindChild("xz").gameObject.SetActive(!ok);
	}

	/// <summary>
	/// Opens the reward dialog with one item at that slot.
	/// </summary>
	public static void dialogGetItemTips(int _slot, string _name, int _amount){
		Open(GET_ITEM, null);
		dialogGetItemTipSubItems(_slot, _name, _amount);
	}

	/// <summary>
	/// Adds an item, its icon by its name and its amount, to the newest reward dialog.
	/// </summary>
	public static void dialogGetItemTipSubItems(int _slot, string _name, int _amount){
		GameObject item = NewObject(_name, Newest(GET_ITEM).root.transform);
		item.transform.localPosition = new Vector3(_slot * 150f, 0f);
		item.AddComponent<Image>().sprite = Resources.Load<Sprite>(_name);
		NewText("Text", item.transform, "x" + _amount);
	}

	/// <summary>
	/// Sets the line at the bottom of the newest reward dialog.
	/// </summary>
	public static void dialogGetItemTipText(string _text){
		Transform root = Newest(GET_ITEM).root.transform;
		if(root.FindChild("Tip") == null){
			NewText("Tip", root, _text);
		}
		root.FindChild("Tip").GetComponent<Text>().text = _text;
	}

	/// <summary>
	/// While a dialog is open, the newest handles this frame's key and true is returned, even for a
	/// key it has nothing to do with.
	/// </summary>
	public static bool handleKey(){
		dialogs.RemoveAll(d => d.root == null);
		if(dialogs.Count == 0){
			return false;
		}
		Dialog top = dialogs[dialogs.Count - 1];
		bool isConfirm = top.root.name == CONFIRM;
		if(isConfirm && (Keyboard.isKeyDownLeft || Keyboard.isKeyDownRight)){
			Select(top, !top.okSelected);
		}else if(Keyboard.isKeyDownEnter){
			Close(top);
			if(isConfirm && top.okSelected && top.onOk != null){
				top.onOk();
			}
		}else if(Keyboard.isKeyDownBack){
			Close(top);
		}
		return true;
	}

	static void Close(Dialog d){
		dialogs.Remove(d);
		UnityEngine.Object.Destroy(d.root);
	}
}
