/*
 * Records player inputs in a short buffer and fires combos. Each AddAction appends an input,
 * resets a one-second window and scans every combo against the buffer. Update clears the buffer
 * once that window lapses. A separate rage counter is kept alongside.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleSystem : MonoBehaviour
{
		public static BattleSystem instance;

		public enum Action
		{
				Down,
				Up,
				Left,
				Right,
				Trick,
				Hit,
				ChangeStance,
				Jump
		}

		[System.Serializable]
		public class Combo
		{
				public List<Action> actions = new List<Action> ();
				public int rage;
				public string name;
				public ComboObj comboObj;
				public int id;
		}

		public List<Combo> combos = new List<Combo> ();
		public List<Action> actions = new List<Action> ();

		float timer = 0;

		public int currentRage;

		// Use this for initialization
		void Start ()
		{
				instance = this;
		}

		public void AddRage (int count)
		{
				currentRage += count;
		}

		public void ResetRage ()
		{
				currentRage = 0;
		}

		public void AddAction (Action act)
		{
				actions.Add (act);
				timer = 1;

				CheckCombos ();
		}

		void CheckCombos ()
		{
				foreach (Combo c in combos) {
						bool started = false;
						int i = 0;
						int count = c.actions.Count;

						// Entries are skipped until the combo's first action appears; after that,
						// each entry must match in order, e.g. buffer Left, Down, Up fires combo
						// Down, Up. On a full match the combo runs only if ability c.id has a
						// level above zero, and the buffer is cleared either way.
						for (int k = 0; k < actions.Count; k++) {
								if (actions [k] == c.actions [i]) {
										started = true;
										i++;
								} else if (started) {
										i = 0;
										break;
								}
								if (i >= count) {
										if (HeroStats.instance.abillities [c.id].level > 0)
												Hero.instance.DoCombo (c);
										actions.Clear ();
								}
						}
				}

		}

		// Update is called once per frame
		void Update ()
		{
				timer -= Time.deltaTime;
				if (timer <= 0)
						actions.Clear ();
		}
}
