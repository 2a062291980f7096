/*
 * Single-method contract for objects that carry out an action when DoAction is called.
 */
using UnityEngine;

public interface IActionable {
	void DoAction ();
}
