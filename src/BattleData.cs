/*
 * Turns a server battle record into objects that playback code can walk through. Once the team,
 * hero and action JSON arrays are set, initBattle builds the two Team records, splits heroes into
 * heroArr1 and heroArr2 by teamid, and indexes actions by id. getRoundAction, getTeamByHero and
 * getHeroInfo then query those tables. A separate handler table maps a battle type to callbacks,
 * which showCallBack invokes with winner.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System;

public class BattleData : BaseData
{
	public class Team
	{
		public int index{ get; set; }

		public string name{ get; set; }

		public int hp{ get; set; }
		// 战斗力
		public int cpi{ get; set; }

		public int def{ get; set; }

		public int dodge { get;set; }

		public string sign{ get; set; }

		public int tenacity { get; set; }
	}

	public class Hero
	{
		public hero_info heroInfo;
		private monster_info monsterInfo;
		public Hero ()
		{

		}

		public int index{ get; set; }

		public string name{ get; set; }

		public int sysid{ get; set; }

		public int npc{ get; set; }

		public int teamid{ get; set; }

		public int atk{ get; set; }

		public int crit{ get; set; }

		public int hit{ get; set; }

		public int def{ get; set; }

		public int dodge{ get; set; }

		public int tenacity{ get; set; }

		public int speed{ get; set; }

		public int pos{ get; set; }

		public int hp{ get; set; }

		public int hp_max{ get; set; }

		public JsonData[] skills{ get; set; }
		public JsonData[] ps_skills{ get; set;}
		public JsonData[] co_skills{ get; set;}

		public string mod{ get; set;}
		public string sound_attack{ get; set; }
		public string sound_hurt{ get; set; }
		public int weapon_type{ get; set; }
	
		/// <summary>
		/// For monsters (npc 1) copies the cached sounds and weapon type; for heroes it copies only
		/// the weapon type. On a cache miss it logs and leaves these fields at their JSON values.
		/// </summary>
		public void init(){
			if(npc == 1){
				monsterInfo = (monster_info)BaseData.Cache.MonsterInfoList[sysid];
				if(monsterInfo == null){
					Debuger.Log ("无法在缓存读取到怪物->" + sysid);
					return;
				}
				sound_attack = monsterInfo.sound_attack;
				sound_hurt = monsterInfo.sound_hurt;
				weapon_type = monsterInfo.weapon_type;
			}else{
				heroInfo = (hero_info)BaseData.Cache.HeroList[sysid];
				if(heroInfo == null){
					Debuger.Log("无法在缓存读取到勇者->" + sysid);
					return;
				}
				weapon_type = heroInfo.weapon_type;
			}
		}
	}

	public class To
	{
		public int id{ get; set; }

		public int damage{ get; set; }

		public int hp{ get; set; }

		public int crit{ get; set; }

		public int back{ get; set; }

		public int miss{ get; set; }

		public int revive{ get; set;}
	}

	public class ActionData
	{
		private JsonData _effectsInfo;

		public int hp{ get; set; }

		public int skillid{ get; set; }

		public int buffid{ get; set; }

		public int suck{ get; set; }

		public Hashtable heroList;

		/// <summary>
		/// Write-only. Assigning the effects JSON text parses it and adds one Effect_hero per key,
		/// where each key is a hero id in text form, so a key "3" is stored under 3. Add throws if
		/// the same id is already present from an earlier assignment.
		/// </summary>
		public string effects {
			set {
				_effectsInfo = JsonMapper.ToObject<JsonData> (value);
				if (heroList == null)
				{
					heroList = new Hashtable();
				}
				if (_effectsInfo != null)
				{
					IDictionary ie = _effectsInfo;
					foreach (DictionaryEntry entry in ie)
					{
						int heroId = Convert.ToInt32(entry.Key.ToString());
						JsonData effectJson = (JsonData)entry.Value;
						// Conversion goes through the shared battle instance in BaseData.Data, so
						// that instance must exist when effects is set.
						Effect_hero effect = BaseData.Data.battle.json2info<Effect_hero>(effectJson);
						if (effect != null)
						{
							heroList.Add(heroId, effect);
						}
					}
				}
			}
		}
	}

	public class Hero2
	{
		public int atk_old{ get; set; }

		public int atk {get;set;}

		public int atk_new {get;set;}
	}

	public class Action
	{
		public int side;

		public int id{ get; set; }

		public int count{ get; set; }

		public int type{ get; set; }

		public int from{ get; set; }

		public int round{ get; set; }

		public ActionData data{ set;get; }

		public JsonData[] to{ get; set; }

		/// <summary>
		/// Converts to into To records on the first read and caches them. Later changes to to are
		/// not seen unless the setter resets the cache. Returns null, without caching, when to is
		/// null or empty.
		/// </summary>
		public To[] toInfo {
			get {
				if (to == null || to.Length == 0) {
					return null;
				}
				if (_toInfo != null) {
					return _toInfo;
				}
				_toInfo = new To[to.Length];
				for (int i = 0; i < to.Length; i++)
				{
					_toInfo[i] = BaseData.Data.battle.json2info<To>(to[i]);
				}

				return _toInfo;
			}
			set {
				_toInfo = value;
			}
		}

		private To[] _toInfo;
	}

	public class Effect_hero
	{
		public int hp{ set; get; }

		public int def{ get; set; }

		public int dodge{ get; set; }

		public int tenacity{ get; set; }

		public int atk{ get; set; }

		public int hit{ get; set; }

		public int crit{ get; set; }
	}

	public LitJson.JsonData[] team{ get; set; }

	public LitJson.JsonData[] hero{ get; set;}

	public LitJson.JsonData[] action{ get; set; }

	public LitJson.JsonData[] skills{ get; set; }

	public int winner{ get; set; }

	public int type{ get; set; }

	public string combatid{ get; set; }

	public ArrayList teamArr;

	public Hashtable actionArr;

	public Team team1;

	public Team team2;

	public Hashtable heroArr1;

	public Hashtable heroArr2;

	public void initBattle ()
	{
		teamArr = new ArrayList ();
		heroArr1 = new Hashtable ();
		heroArr2 = new Hashtable ();
		actionArr = new Hashtable ();
		// team needs at least two entries, because team1 and team2 are read from indexes 0 and 1.
		int count = team.Length;
		for (int i = 0; i < count; i++) {
			teamArr.Add (json2info<Team> (team [i]));
		}
		team1 = (Team)teamArr [0];
		team2 = (Team)teamArr [1];

		count = hero.Length;
		for (int i = 0; i < count; i++) {
			Hero heroInfo = json2info<Hero> (hero [i]);
			heroInfo.init();
			// Any hero whose teamid differs from team1.index lands in heroArr2. Hero index values
			// must be unique within each table, since Add throws on a repeated key.
			if (heroInfo.teamid == team1.index) {
				heroArr1.Add (heroInfo.index, heroInfo);			
			} else {
				heroArr2.Add (heroInfo.index, heroInfo);			
			}
		}

		count = action.Length;
		for (int i = 0; i < count; i++) {
			Action actionInfo = json2info<Action> (action [i]);
			// Actions are keyed by id, so a repeated id throws.
			actionArr.Add (actionInfo.id, actionInfo);
		}
	}

	/// <summary>
	/// Collects every action whose count equals the argument. The order follows Hashtable
	/// enumeration, not action id or JSON order.
	/// </summary>
	public ArrayList getRoundAction (int count)
	{
		ArrayList newArr = new ArrayList ();
		foreach (DictionaryEntry t in actionArr) {
			Action actionInfo = (Action)t.Value;
			if (count == actionInfo.count) {
				newArr.Add (actionInfo);
			}
		}
		return newArr;
	}

	/// <summary>
	/// Returns 0 for the first team, 1 for the second, and -1 when the hero is in neither.
	/// </summary>
	public int getTeamByHero (int id)
	{
		if (heroArr1.ContainsKey (id)) {
			return 0;
		} else if (heroArr2.ContainsKey (id)) {
			return 1;
		}
		return -1;
	}

	public const int ACT_NORMAL_ATTACK = 0;
	public const int ACT_SKILL_ATTACK = 1;
	public const int ACT_ADD_BUFF = 2;
	public const int ACT_DEL_BUFF = 3;
	public const int ACT_UPDATE_BUFF = 4;
	public const int ACT_TRIGGER_SKILL = 8;

	/// <summary>
	/// Maps a battle type to an ArrayList of callbacks taking an int. It is created on the first
	/// add.
	/// </summary>
	private Hashtable handler;

	public void addBattleCallback (int type, Action<int> callback)
	{
		if (handler == null) {
			handler = new Hashtable ();
		}
		ArrayList arrCallBack = (ArrayList)handler [type];
		if (arrCallBack == null) {
			arrCallBack = new ArrayList ();
			handler [type] = arrCallBack;
		}
		// The same callback can be added more than once, and then it runs once per add.
		arrCallBack.Add (callback);
	}

	/// <summary>
	/// Does nothing before the first add, because handler is created only there.
	/// </summary>
	public void removeBattleCallBack (int type, Action<int> callback)
	{
		ArrayList arrCallBack = handler == null ? null : (ArrayList)handler [type];
		if (arrCallBack == null) {
			return;
		}
		arrCallBack.Remove (callback);
	}

	public void removeAllBattleCallBack ()
	{
		if (handler != null) {
			handler.Clear ();
		}
	}

	/// <summary>
	/// Runs the callbacks registered for this battle's type, passing winner. Only when none are
	/// registered for that type does it run those registered under 999.
	/// </summary>
	public void showCallBack ()
	{
		if (handler == null) {
			return;
		}
		if (handler [type] != null) {
			ArrayList arrCallBack = (ArrayList)handler [type];
			foreach (Action<int> callback in arrCallBack) {
				callback (winner);
			}
		} else if (handler [999] != null) {
			ArrayList arrCallBack = (ArrayList)handler [999];
			foreach (Action<int> callback in arrCallBack) {
				callback (winner);
			}
		}
	}

	public Hero getHeroInfo (int id)
	{
		// The first team is checked before the second, so an index present in both resolves to the
		// first team.
		if (heroArr1.ContainsKey (id)) {
			return (Hero)heroArr1 [id];
		} else if (heroArr2.ContainsKey (id)) {
			return (Hero)heroArr2 [id];
		}
		return null;
	}
}
