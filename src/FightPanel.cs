/*
 * Sets up a test battle between two six-hero armies and plays it out turn by turn. Awake maps keys
 * 1–6 and 101–106 to model names, and listArmy creates a hero for each entry through creatHeros
 * and places it. Each created hero is stored in addedMonsters under its key, which the other
 * methods use to look heroes up. The test button starts testAttack, which alternates sides: a
 * random living hero moves next to the nearest living enemy, strikes and jumps back, and half a
 * second later the other side acts, until one army is all dead.
 */
using UnityEngine;
using System.Collections;

public class FightPanel : BaseMonoBehaviour {

	public GameObject heroPrefab;

	public GameObject testBtn;

	private Hashtable leftArmy;

	private Hashtable rightArmy;

	/// <summary>
	/// Shared by both sides, so left and right keys must not overlap; Hashtable.Add in creatHeros
	/// throws on a duplicate key.
	/// </summary>
	public Hashtable addedMonsters;

	/// <summary>
	/// gapX pushes the back row away from the side's base x; gapY is the vertical distance between
	/// neighbouring slots in a row.
	/// </summary>
	private const float gapX=88;
	private const float gapY=95;

	public void Awake()
	{
		UIEventListener.Get (testBtn).onClick = onClick;


		// Created before listArmy runs, since creatHeros adds into it.
		addedMonsters=new Hashtable ();
		leftArmy = new Hashtable ();
		// Keys must run from 1 to Count without gaps, because getRandomHero picks a random index
		// in that range.
		leftArmy.Add (1, "shaqianmo");
		leftArmy.Add (2, "zhainan");
		leftArmy.Add (3, "dagongzai");
		leftArmy.Add (4, "pudadi");
		leftArmy.Add (5, "xiaochoubaji");
		leftArmy.Add (6, "alukaduo");
		listArmy (leftArmy, true);

		rightArmy = new Hashtable ();
		// Right keys start at 101 because getRandomHero builds them as 100 plus a random index.
		rightArmy.Add (101, "shaqianmo");
		rightArmy.Add (102, "zhainan");
		rightArmy.Add (103, "dagongzai");
		rightArmy.Add (104, "pudadi");
		rightArmy.Add (105, "xiaochoubaji");
		rightArmy.Add (106, "alukaduo");

		listArmy (rightArmy, false);
	}

	public void OnEnable()
	{

	}

	private void onClick(GameObject go)
	{
		SoundUtils.PlaySFX (SoundUtils.effect.click);

		if (go == testBtn) {
			testAttack(true);
		}
	}

	private void testAttack(bool left)
	{
		// The attack stops when every hero on either side is dead.
		if (checkAllDead (left) || checkAllDead (!left)) {
			print ("Game Over");
			return;
		}

		// For left, the attacker comes from leftArmy and the target is the living right hero with
		// the smallest x.
		SuperAvatar hero = getRandomHero (left);
		SuperAvatar hitHero = getNearestEnemy (!left);

		hero.showMoveTo (getFontPos (hero, hitHero),delegate() {

			// Random.Range with ints excludes the upper bound, so this yields 0 or 1: a head
			// attack for 50 damage or a normal attack for 30, each about half the time.
			if(Random.Range(0,2)>0){
				hero.showHeadAttack(delegate() {
					hitHero.UnderAttack("boow");
					hitHero.showHP(-50);
					hero.showJumpTo(hero.standInit,delegate() {
						// The next turn starts only once the attacker is back at standInit and 0.5
						// s have passed, so turns never overlap.
						MovieUtils.delayCall(gameObject,0.5f,delegate() {
							testAttack(!left);
						});
					});
				});
			}else{
				hero.showNormalAttack(delegate() {
					hitHero.UnderAttack("boow");
					hitHero.showHP(-30);
					hero.showJumpTo(hero.standInit,delegate() {
						MovieUtils.delayCall(gameObject,0.5f,delegate() {
							testAttack(!left);
						});
					});
				});
			}



		
		});



	}

	/// <summary>
	/// Returns a point 55 units from the target on the attacker's side, at the target's y. Example:
	/// attacker at x 171.8, target at -171.8 gives x -116.8.
	/// </summary>
	private Vector3 getFontPos(SuperAvatar fromHero,SuperAvatar toHero)
	{
		Vector3 pos;

		if(fromHero.standInit.x>toHero.standInit.x){
			pos=new Vector3(toHero.standInit.x+55, toHero.standInit.y);
		}else{
			pos=new Vector3(toHero.standInit.x-55, toHero.standInit.y);
		}
		return pos;
	}




	/// <summary>
	/// Places heroes in Hashtable enumeration order, which is not key order. Up to four heroes all
	/// go in the back row; with more, the front row takes Count/2+1 and the back row the rest, so
	/// six gives four front and two back.
	/// </summary>
	private void listArmy(Hashtable heroArr, bool left)
	{
		int len = heroArr.Count;
		int depth = 1;
		Vector2 pos = left ? new Vector2 (20, 0) : new Vector2 (200, 0);

		bool oddAdd = len > 4;
		int frontMax = oddAdd ? len / 2 + 1 : 0;

		int backNum = len - frontMax;

		int whNum = backNum;
		int foNum = frontMax;

		int backAdd = 0;
		int frontAdd = 0;
		foreach (DictionaryEntry de in heroArr) {
			SuperAvatar hero=creatHeros ((int)de.Key, (string)de.Value, left);
			if (hero) {
				Vector2 tPos = new Vector2 ();
				if (backNum > 0) {
					tPos = new Vector2 ();
					// Slots alternate below and above y 0 and move out one gapY step per pair.
					// Even row of two: index 0 gets value 0.5, negated to y -47.5; index 1 gets y
					// 47.5. Odd row of three: y 0, 95, -95.
					bool single = backAdd % 2 > 0;
					float value;
					if (whNum % 2 == 0) {
						value = single ? backAdd / 2f : (backAdd + 1) / 2f;
					} else {
						value = single ? (backAdd + 1f) / 2f : backAdd / 2f;
					}

					if (left) {
						// Outer slots move 17.6 further out per step of value. Left example, value
						// 0.5: -20-88-55-8.8 = -171.8.
						tPos.x = -pos.x - gapX - 55 - 17.6f * value;
					} else {
						tPos.x = pos.x + gapX + 55 + 17.6f * value;
					}

					float tempY = whNum * gapY;
					value = single ? value : -value;
					// tempY divided by whNum is just gapY, so y equals gapY times the signed
					// value.
					tPos.y = tempY * value / whNum;

					backNum--;
					backAdd++;
				} else if (frontMax > 0) {
					tPos = new Vector2 ();
					bool single = frontAdd % 2 > 0;
					float value;
					if (foNum % 2 == 0) {
						value = single ? frontAdd / 2f : (frontAdd + 1) / 2f;
					} else {
						value = single ? (frontAdd + 1) / 2f : frontAdd / 2f;
					}

					if (left) {
						// Front slots start 176 rather than gapX from the base x; a left front
						// slot with value 0.5 lands at -259.8.
						tPos.x = -pos.x - 176 - 55 - 17.6f * value;
					} else {
						tPos.x = pos.x + 176 + 55 + 17.6f * value;
					}

					float tempY = foNum * gapY;
					value = single ? value : -value;
					tPos.y = tempY * value / foNum;

					frontMax--;
					frontAdd++;
				}

				hero.initPosition (tPos);

				UISprite sprite = hero.model;
				// Heroes above y 0 get 10 less depth than those at or below it, so they draw
				// beneath them, and the first hero placed gets 2 less. Example: first hero at y
				// -47.5 has add 3, so model 52, face 53, shadow 39, light 59.
				int add = tPos.y > 0 ? -5 : 5;
				add = depth == 1 ? add - 2 : add;
				sprite.depth = 50 - depth + add;

				sprite = hero.face.gameObject.GetComponent<UISprite>();
				sprite.depth = 50 - depth + add + 1;

				sprite = hero.shadow;
				sprite.depth = 40 - depth;

				sprite = hero.skillLight.gameObject.GetComponent<UISprite>();
				sprite.depth = 60 - depth; 

				// Each later hero draws one step lower than the one before.
				depth++;


			}
		}
	}

	/// <summary>
	/// Returns null when the clone has no SuperAvatar, and listArmy then skips that slot.
	/// </summary>
	private SuperAvatar creatHeros(int id,string monName,bool left)
	{
		
		GameObject heroObj = NGUITools.AddChild (gameObject, heroPrefab);
		if (heroObj != null) {
			SuperAvatar hero = heroObj.GetComponent<SuperAvatar>();
			if(hero){
				hero.name="BattleAvatar"+id;
				hero.show(monName);
				hero.changeState=BaseAvatar.Action.stand;
				hero.changeDirect = left ? BaseAvatar.Direct.right : BaseAvatar.Direct.left;
				addedMonsters.Add(id,hero);

				hero.initHero();
				return hero;
			}
		}
		return null;
	}

	/// <summary>
	/// Recurses until it hits a living hero, so that side must have one alive; testAttack checks
	/// checkAllDead before calling.
	/// </summary>
	private SuperAvatar getRandomHero(bool left)
	{
		int index;
		if (left) {
			index=Random.Range(1,leftArmy.Count+1);
		} else {
			index = 100+Random.Range(1,rightArmy.Count+1);
		}
		SuperAvatar hero = (SuperAvatar)addedMonsters [index];
		if (hero.dead) {
			return getRandomHero(left);
		} else {
			return hero;
		}
	}

	/// <summary>
	/// An empty army counts as all dead, since 0 equals Count.
	/// </summary>
	private bool checkAllDead(bool left)
	{
		if (left) {
			int deadNum=0;
			foreach(DictionaryEntry de in leftArmy){
				int key=(int)de.Key;
				SuperAvatar hero=(SuperAvatar)addedMonsters[key];
				if(hero.dead){
					deadNum=deadNum+1;
				}
			}
			if(deadNum==leftArmy.Count){
				return true;
			}
		} else {
			int deadNum=0;
			foreach(DictionaryEntry de in rightArmy){
				int key=(int)de.Key;
				SuperAvatar hero=(SuperAvatar)addedMonsters[key];
				if(hero.dead){
					deadNum=deadNum+1;
				}
			}
			if(deadNum==rightArmy.Count){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns null when every hero on that side is dead.
	/// </summary>
	private SuperAvatar getNearestEnemy(bool left)
	{
		SuperAvatar hitHero=null;
		if (left) {
			foreach(DictionaryEntry de in leftArmy){
				int key=(int)de.Key;
				SuperAvatar hero=(SuperAvatar)addedMonsters[key];
				if(hero.dead){
					continue;
				}
				if(!hitHero){
					hitHero=hero;
				}else{
					// Picks the living left hero with the largest x and the living right hero with
					// the smallest x, the one closest to the middle.
					if(hero.transform.localPosition.x>hitHero.transform.localPosition.x){
						hitHero=hero;
					}
				}
			}
		} else {
			foreach(DictionaryEntry de in rightArmy){
				int key=(int)de.Key;
				SuperAvatar hero=(SuperAvatar)addedMonsters[key];
				if(hero.dead){
					continue;
				}
				if(!hitHero){
					hitHero=hero;
				}else{
					if(hero.transform.localPosition.x<hitHero.transform.localPosition.x){
						hitHero=hero;
					}
				}
			}
		}

		return hitHero;
	}
}
