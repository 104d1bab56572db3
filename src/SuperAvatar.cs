/*
 * Drives one battle figure drawn by an NGUI sprite whose name is mod plus an action suffix, with
 * facing flipped through the x scale. Moves reuse one TweenPosition on the object, and attacks
 * show the action sprite for 0.3 s, then return to stand before calling back. initHero sets hp to
 * 100. showHP changes hp and, when it reaches 0, pushes the figure 1000 units further out on its
 * own side.
 */
using System;
using UnityEngine;

/// <summary>
/// 战斗中的角色：走位、攻击、受击和血量(100)，死亡时被击飞出场
/// </summary>
public class SuperAvatar : BaseAvatar
{
	public Vector3 standInit;
	public bool dead;
	public UISprite shadow;
	public UISprite skillLight;
	public UILabel hpTxt;
	private int hp;

	public Action changeState {
		// Write-only: with mod "hero101", stand gives sprite "hero101_stand".
		set { model.spriteName = mod + "_" + value; }
	}

	public Direct changeDirect {
		// A negative x scale mirrors the sprite for left; any other direction faces right.
		set { model.transform.localScale = new Vector3(value == Direct.left ? -1 : 1, 1, 1); }
	}

	public void initHero()
	{
		hp = 100;
		dead = false;
		hpTxt.text = hp.ToString();
	}

	public void initPosition(Vector2 pos)
	{
		standInit = pos;
		transform.localPosition = pos;
	}

	public void showMoveTo(Vector3 pos, System.Action callback)
	{
		moveTo(pos, 0.3f, callback);
	}

	public void showJumpTo(Vector3 pos, System.Action callback)
	{
		moveTo(pos, 0.2f, callback);
	}

	public void showHeadAttack(System.Action callback)
	{
		attack("head", callback);
	}

	public void showNormalAttack(System.Action callback)
	{
		attack("attack", callback);
	}

	public void UnderAttack(string effect)
	{
		skillLight.spriteName = effect;
		skillLight.gameObject.SetActive(true);
		MovieUtils.delayCall(skillLight.gameObject, 0.2f, () => skillLight.gameObject.SetActive(false));
	}

	public void showHP(int value)
	{
		// The value is added, so damage is negative; hp floors at 0, so 30 with -50 gives 0.
		hp = Math.Max(0, hp + value);
		hpTxt.text = hp.ToString();
		// dead makes the knock-out happen once; a figure at x -200 moves to -1200, and one at x 0
		// stays put because Sign(0) is 0.
		if (hp == 0 && !dead) {
			dead = true;
			transform.localPosition = new Vector3(standInit.x + Math.Sign(standInit.x) * 1000, standInit.y);
		}
	}

	private void moveTo(Vector3 pos, float time, System.Action callback)
	{
		TweenPosition tween = MovieUtils.getComponent<TweenPosition>(gameObject);
		tween.from = transform.localPosition;
		tween.to = pos;
		tween.delay = 0;
		tween.duration = time;
		// The tween component is shared by every move of this object, so earlier listeners are
		// cleared and the new one is added as one-shot.
		tween.onFinished.Clear();
		EventDelegate.Add(tween.onFinished, () => callback(), true);
		tween.ResetToBeginning();
		tween.PlayForward();
	}

	private void attack(string action, System.Action callback)
	{
		model.spriteName = mod + "_" + action;
		// The callback never runs if the object is destroyed within the 0.3 s.
		MovieUtils.delayCall(gameObject, 0.3f, () => {
			changeState = Action.stand;
			callback();
		});
	}
}
