/*
 * Holds one form row's label and input for the register/login panel.
 */
using UnityEngine;

public class CyradorRegFormInput : MonoBehaviour {
	public UISysFontLabel text;
	public UIInput input;
}
