/*
 * Routes on-screen input to the player. Start subscribes every button's press and release events,
 * plus the joystick's left, right and end events, to handlers that each call the matching method
 * on the player field. That field is assigned from outside after the player is spawned, so it must
 * be set before any input arrives.
 */
using UnityEngine;
using Rooster;

public class ControllerManager : SingletonGame<ControllerManager> {

	public tk2dButton btnLeft, btnRight, btnJumpLow, btnJumpHeight, btnFire, btnDown;

	public Player player;

	public ETCJoystick joyStick;

    /// <summary>
    /// Buttons get separate down and up handlers so that held actions such as moving, jumping and
    /// firing can end when the button is released.
    /// </summary>
    private void Start() {
		btnLeft.ButtonDownEvent += OnMoveLeft;
		btnLeft.ButtonUpEvent += OnMoveLeftUp;
		btnRight.ButtonDownEvent += OnMoveRight;
		btnRight.ButtonUpEvent += OnMoveRightUp;
		btnJumpLow.ButtonDownEvent += OnJumpLow;
		btnJumpLow.ButtonUpEvent += OnJumpLowUp;
		btnJumpHeight.ButtonDownEvent += OnJumpHeight;
		btnJumpHeight.ButtonUpEvent += OnJumpHeightUp;
		btnFire.ButtonDownEvent += OnFire;
		btnFire.ButtonUpEvent += OnFireUp;
		btnDown.ButtonDownEvent += OnDownDown;
		btnDown.ButtonUpEvent += OnDownUp;
		joyStick.onMoveLeft += ETCMoveLeft;
		joyStick.onMoveRight += ETCMoveRight;
		joyStick.onMoveEnd += ETCEnd;
	}

	/// <summary>
	/// The joystick's end event carries no direction, so both move directions are released to stop
	/// whichever one was active.
	/// </summary>
	private void ETCEnd() {
		player.MoveLeftUp();
		player.MoveRightUp();
	}

	private void ETCMoveRight() {
		player.MoveRight();
	}

	private void ETCMoveLeft() {
		player.MoveLeft();
	}

	private void OnDownUp(tk2dButton source) {
	}

	private void OnDownDown(tk2dButton source)
	{
		player.MoveDown();
	}

	private void OnFireUp(tk2dButton source) {
		player.FireUp();
	}

	private void OnFire(tk2dButton source) {
		player.Fire();
	}

	private void OnMoveLeft(tk2dButton source) {
		player.MoveLeft();
	}

	private void OnMoveLeftUp(tk2dButton source)
	{
		player.MoveLeftUp();
	}

	private void OnMoveRight(tk2dButton source)
	{
		player.MoveRight();
	}

	private void OnMoveRightUp(tk2dButton source) {
		player.MoveRightUp();
	}

	private void OnJumpLow(tk2dButton source) {
		player.JumpLow();
	}

	private void OnJumpLowUp(tk2dButton source) {
		player.JumpLowUp();
	}

	private void OnJumpHeight(tk2dButton source) {
		player.JumpHigh();
	}

	private void OnJumpHeightUp(tk2dButton source) {
		player.JumpHighUp();
	}

}
