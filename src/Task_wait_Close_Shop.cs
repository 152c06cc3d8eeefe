/*
 * Tutorial step that completes when the shop reports closing, and drops its static subscription on
 * destroy.
 */
using UnityEngine;
public class Task_wait_Close_Shop : TutorialTaskBase {
	protected override void Start() {
		base.Start();
		UIWindowShop.OnCloseShop += OnCloseShop;
	}
	protected override void OnDestroy() {
		base.OnDestroy();
		UIWindowShop.OnCloseShop -= OnCloseShop;
	}
	
	void OnCloseShop() {
		CallBackAndDestroy();		
	}
}
